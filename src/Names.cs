namespace GH_SAFE
{
    /// <summary>
    /// Input names and nicknames shared by components, as name, nickname pairs.
    /// </summary>
    public static class Names
    {
        public static readonly string[] ADJ = { "Execute", "E", "CSI Model", "CSI", "Point", "P", "User Name", "UN" };
        public static readonly string[] FA_IN = { "Execute", "E", "CSI Model", "CSI", "Units", "U" };
        public static readonly string[] ATDG = { "Execute", "E", "CSI Model", "CSI", "Object Name", "ON", "Object Type", "OT", "Group Name", "GN", "Remove", "R", "Item Type", "IT" };
    }
}
