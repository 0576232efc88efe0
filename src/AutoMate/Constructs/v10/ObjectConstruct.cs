using System;

namespace AutoMate.Constructs.v10
{
    /// <summary>
    /// Base of every version 10 record: identity, place in the tree, name and kind.
    /// </summary>
    public class ObjectConstruct
    {
        /// <summary>
        /// Gives the new record a fresh braced GUID as its ID.
        /// </summary>
        public ObjectConstruct()
        {
            NewID();
        }

        public string ID { get; set; }

        public string ParentID { get; set; }

        public string Name { get; set; }

        public ConstructActionType ConstructAction { get; set; }

        public ConstructType Type { get; set; }

        /// <summary>
        /// Replaces the ID with a fresh braced GUID.
        /// </summary>
        public void NewID()
        {
            ID = Guid.NewGuid().ToString("B").ToUpper();
        }
    }
}
