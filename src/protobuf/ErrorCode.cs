namespace protobuf
{
    /// <summary>
    /// Result codes the server puts in a reply's int code field. Constants, not an enum, because
    /// they are compared with the int field directly. Any other nonzero code is a tips table value.
    /// </summary>
    public static class ErrorCode
    {
        public const int OK = 0;
        /// <summary>
        /// Fight result refused without a message box (GameMap.OnFightResult). Its value is not
        /// given anywhere in the client; it lies outside the shipped tips table's codes (1, 2000-2005,
        /// 3001, 3101-3108).
        /// </summary>
        public const int FACKLIFE = 1001;
    }
}
