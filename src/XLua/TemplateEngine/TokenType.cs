/*
 * Kinds of template token: code, evaluated expression, or literal text.
 */
namespace XLua.TemplateEngine
{
    public enum TokenType
    {
        Code = 0,
        Eval = 1,
        Text = 2
    }
}
