/*
 * Defines an attribute whose constructor takes a Type and keeps nothing, so it only tags what it
 * is applied to.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
