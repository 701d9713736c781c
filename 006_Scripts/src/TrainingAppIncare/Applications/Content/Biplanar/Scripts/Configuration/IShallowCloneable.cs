namespace Zallabex.Common
{
    /// <summary>
    /// An object that copies itself member by member.
    /// </summary>
    public interface IShallowCloneable<out T>
    {
        T Clone();
    }
}
