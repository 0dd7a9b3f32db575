/*
 * Carries no data. ActiveRecord sends it through the error channel when a save or load validation
 * fails.
 */
namespace AlriLin.Semantic
{
    using System;

    public class ValidationException : Exception
    { 
    }
}
