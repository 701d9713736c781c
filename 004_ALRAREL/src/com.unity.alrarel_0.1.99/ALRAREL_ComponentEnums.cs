namespace ALRAREL
{
    // The enums that the interfaces of the modal, pane and progress bar name; those components do not ship with the
    // library, so nothing names a member yet.
    public static class ALRAREL_Modal
    {
        public enum IconType { }
    }

    public static class ALRAREL_Pane
    {
        public enum CollapseType { }
    }

    public static class ALRAREL_ProgressBar
    {
        public enum Type { }
        public enum RadialSize { }
    }
}
