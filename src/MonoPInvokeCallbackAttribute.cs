using System;

// Annotation to indicate for IL2CPP which static methods are called from native code,
// so that it can generate the proper wrapper code.
public sealed class MonoPInvokeCallbackAttribute : Attribute {
    /// <summary>
    /// The type argument is accepted only as a marker and is not stored.
    /// </summary>
    public MonoPInvokeCallbackAttribute(Type type) { }
}
