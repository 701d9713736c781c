// Stand-in for the AWS SDK for Unity's UnityInitializer: nothing to attach, the Cognito stand-in completes its calls on the caller's thread.
namespace Amazon
{
    public static class UnityInitializer
    {
        public static void AttachToGameObject(object gameObject) { }
    }
}
