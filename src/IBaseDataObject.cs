/*
 * Base type for JSONReader targets; TypeForName returns a named property's type, or null, and
 * subclasses may override it.
 */
using System;
using System.Reflection;

public abstract class IBaseDataObject
{
    protected IBaseDataObject()
    {
    }

    public virtual Type TypeForName(string name)
    {
        PropertyInfo info = GetType().GetProperty(name);
        return info == null ? null : info.PropertyType;
    }
}
