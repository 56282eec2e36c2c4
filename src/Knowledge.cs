/*
 * Immutable pair of a Knowledge_Index and its comment text, looked up in Global.Knowledge_Comments
 * by the index's integer value.
 */
namespace RolePlaying
{
    public struct Knowledge
    {
        public Knowledge(Knowledge_Index index)
        {
            this.idx = index;
            this.comment = Global.Knowledge_Comments[(int)index];
        }

        public Knowledge_Index idx { get; }

        public string comment { get; }
    }
}
