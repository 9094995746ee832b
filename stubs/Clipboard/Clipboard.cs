// Stand-in for the native clipboard plugin (global static class Clipboard): keeps the copied text.
public static class Clipboard
{
    public static string Text { get; private set; } = "";

    public static void Set(string text)
    {
        Text = text ?? "";
    }
}
