namespace AdHocWaApi.Domain
{
    /// <summary>
    /// CrudOperation
    /// </summary>
    /// <remarks>
    /// Insert is another name for Add, and Edit another name for Update: the callers use both.
    /// </remarks>
    public enum CrudOperation
    {
        None,
        Add,
        Update,
        Insert = Add,
        Edit = Update
    }
}
