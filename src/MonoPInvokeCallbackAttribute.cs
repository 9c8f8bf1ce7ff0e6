/*
 * Empty attribute whose constructor takes a Type argument and keeps nothing.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}
