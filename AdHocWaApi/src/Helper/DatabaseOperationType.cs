namespace AdHocWaApi.DataRepository.Helper
{
    /// <summary>
    /// DatabaseOperationType
    /// </summary>
    /// <remarks>
    /// The kind of work a command does; DatabaseFunctions.ExecuteSqlCommandAsync reads the new key
    /// as a scalar for Create and runs every other kind as a non-query.
    /// </remarks>
    public enum DatabaseOperationType
    {
        Create,
        RetrieveDataTable,
        Update,
        Delete
    }
}
