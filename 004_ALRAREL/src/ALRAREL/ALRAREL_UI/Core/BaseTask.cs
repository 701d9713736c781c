namespace ALRAREL
{
    // The status type IBaseTask names; no task class ships with the library.
    public static class BaseTask
    {
        public enum State { }
    }
}
