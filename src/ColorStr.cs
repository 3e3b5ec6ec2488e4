/// <summary>
/// Wraps a string in a rich-text colour tag, for log lines.
/// </summary>
public static class ColorStr
{
    public static string White(string str)
    {
        return Wrap("white", str);
    }

    public static string Black(string str)
    {
        return Wrap("black", str);
    }

    public static string Yellow(string str)
    {
        return Wrap("yellow", str);
    }

    public static string Magenta(string str)
    {
        return Wrap("magenta", str);
    }

    public static string Blue(string str)
    {
        return Wrap("blue", str);
    }

    static string Wrap(string color, string str)
    {
        return "<color=" + color + ">" + str + "</color>";
    }
}
