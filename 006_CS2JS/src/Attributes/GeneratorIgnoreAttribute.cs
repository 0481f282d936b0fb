using System;

namespace CS2JS.Attributes
{
    /// <summary>
    /// The attribute is applied to its own class, so the translator emits nothing for it.
    /// </summary>
    [GeneratorIgnore]
	/// <summary>
    /// When decorating a method, prevents the compiler from
    /// creating any code for that method. When decorating
    /// a class, implies [Static] on all methods.
    /// </summary>
    /// <remarks>
    /// [GeneratorIgnore] can be used to hide a method that is
    /// implemented in JavaScript code defined in a different module.
    /// It can also be used to declare C# code that is shared between
    /// client and server, but only implemented on one side or the other.
    /// 
    /// The term Generator is to comply with the semantics of
    /// extensibility features on ASP.NET servers.
    /// </remarks>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Method |
        AttributeTargets.Property)]

    public class GeneratorIgnoreAttribute : Attribute
    {
    }
}
