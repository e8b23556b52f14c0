/*
 * The kind of package the installer was started with, chosen from the path's extension.
 */
namespace ApkIpaUi
{
    public enum InstallType
    {
        Apk,
        Ipa
    }
}
