namespace ALRILIN {
    /// <summary>
    /// Kinds of role report, passed to TUManger.SdkSubmitInfo; the values are the SDK's submit
    /// actions (TSubmitAction), a rename being an update of the role's information.
    /// </summary>
    public static class SubmitType {
        public const int TYPE_CREATE = TSubmitAction.CREATE;
        public const int TYPE_ENTER = TSubmitAction.ENTER;
        public const int TYPE_LEVEL_UP = TSubmitAction.UPGRADE;
        public const int TYPE_RENAME = TSubmitAction.UPDATE;
    }
}
