namespace ALRILIN {
    /// <summary>
    /// Account kinds to bind, passed to TUManger.SdKBindAccount; the values are the SDK's bind
    /// actions (TBindAction), LOCAL being the choice among all kinds.
    /// </summary>
    public static class AccountType {
        public const int LOCAL = TBindAction.ALL;
        public const int FACEBOOK = TBindAction.FACEBOOK;
        public const int GOOGLE = TBindAction.GOOGLE;
    }
}
