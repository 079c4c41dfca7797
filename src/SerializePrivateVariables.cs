using System;

/// <summary>
/// Marks a class whose private fields the inspector shows; it changes nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SerializePrivateVariables : Attribute
{
}
