/*
 * Base component for scene actors, giving each one a serialized generation id that is created on
 * first read, plus a CommonInformation record that other code can read or replace.
 */
#region

using System;
using AlriLin.Actor.Operator;
using AlriLin.Utilities.Attribute;
using UnityEngine;

#endregion

namespace AlriLin.Actor
{
    [Serializable]
    public abstract class ActorBase : MonoBehaviour
    {
        [ReadOnlyField] [SerializeField]
        string _generationId;

        [SerializeField] private CommonInformation _commonInformation = new CommonInformation();
        public string GenerationId
        {
            // A null or empty id is replaced on first read by a fresh GUID. Clearing it through
            // the setter therefore makes the next read issue a new id.
            get => string.IsNullOrEmpty(_generationId) ? _generationId = GenerateGuid() : _generationId;
            set => _generationId = value;
        }

        private static string GenerateGuid()
        {
            // Removing the four dashes leaves 32 hex characters.
            return Guid.NewGuid().ToString().Replace("-", string.Empty);
        }

        public CommonInformation CommonInformation
        {
            get => _commonInformation;
            set => _commonInformation = value;
        }

    }
}
