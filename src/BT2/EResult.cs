/*
 * Three-valued outcome type with members Fail, Running and Success.
 */
namespace BT2
{
    public enum EResult
    {
        Fail,
        Running,
        Success
    }

}
