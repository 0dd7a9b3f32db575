/*
 * Validator that returns whether an arbitrary object passes its check.
 */
namespace AlriLin.Semantic
{
    public interface IValidation
    {
        bool Valid(object data);
    }
}
