namespace LoadAndBalanceII
{
    interface OBDAVIOPoint
    {
        /// <summary>
        ///	Data has changed
        /// </summary>
        event DataChangeEvent DataChanged;

        /// <summary>
        /// The point value is returned as a double whatever the underlying data.
        /// </summary>
        double getData();
        /// <summary>
        ///	Set/Get the point parameter field.
        /// </summary>
        string Parameter { get; set; }

        /// <summary>
        ///	Set/Get the position field.
        /// </summary>
        int Position { get; set; }

        /// <summary>
        /// Redeclaring GetHashCode here adds no contract beyond Object's own member.
        /// </summary>
        int GetHashCode();
    }
}
