namespace NORROREL
{
    /// <summary>
    /// Answer of is_unique: the server sends 1 for a free name and 0 for a taken one. NoTest is
    /// another name for Undefined, a name not checked yet.
    /// </summary>
    public enum IsUnique
    {
        NoUnique = 0,
        Unique = 1,
        Undefined = 2,
        NoTest = Undefined
    }
}
