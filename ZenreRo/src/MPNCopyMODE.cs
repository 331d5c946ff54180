/*
 * Defines three named copy modes, with None as the default zero value.
 */
namespace ZenreRo {
    public enum MPNCopyMODE {
        None,
        Copy,
        CopyNew,
    }
}
