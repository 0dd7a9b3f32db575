/*
 * Plain options for a wait screen: three texts, each with its own visibility flag.
 */
namespace AlriLin.Utilities.WaitScreen
{
    public class WaitScreenOption
    {
        public string Title;
        public string SubTitle;
        public string Description;
        public bool ShowTitle;
        public bool ShowSubTitle;
        public bool ShowDescription;
    }
}
