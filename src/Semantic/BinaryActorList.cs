/*
 * Serializable container for a single MultiDictionary keyed by CommonInformation with string
 * values.
 */
namespace AlriLin.Semantic
{
    using System;
    using Actor.Operator;
    using Utilities;

    [Serializable]
    public sealed class BinaryActorList
    {
        public readonly MultiDictionary<CommonInformation, string> MultiDictionary = new MultiDictionary<CommonInformation, string>();
    }
}
