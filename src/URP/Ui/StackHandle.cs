/*
 * Identifies a stacked element by prefab name plus an integer id. The struct compares both fields
 * and hashes them together, so it can serve as a key in a dictionary or set.
 */
namespace AlriLin.URP.Ui
{
    public struct StackHandle
    {
        public StackHandle(string prefabName, int uuid)
        {
            PrefabName = prefabName;
            Uuid = uuid;
        }

        public string PrefabName { get; }
        public int Uuid { get; }

        public override bool Equals(object obj)
        {
            if (!(obj is StackHandle handle)) return false;
            return handle.PrefabName == PrefabName
                   && handle.Uuid == Uuid;
        }

        public bool Equals(StackHandle other)
        {
            return string.Equals(PrefabName, other.PrefabName) && Uuid == other.Uuid;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null name contributes 0; the unchecked block lets the multiplication wrap
                // instead of throwing on overflow.
                return ((PrefabName != null ? PrefabName.GetHashCode() : 0) * 397) ^ Uuid;
            }
        }
    }
}
