/*
 * Chooses between compact and indented JSON text output.
 */
namespace SimpleJSON{
    public enum JSONTextMode {
        Compact,
        Indent
    }
}
