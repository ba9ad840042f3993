// Stand-in for the Simple File Browser asset: only its namespace, which TextureWindow2.cs names in a using.
namespace SimpleFileBrowser
{
    /// <summary>
    /// Empty body, unlike the asset's FileBrowser, which offers static dialog methods.
    /// </summary>
    public class FileBrowser { }
}
