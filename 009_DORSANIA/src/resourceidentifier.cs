/*
 * Identifies a resource by its kind, key string and data type.
 */
using System;

namespace DORSANIA
{
  public class ResourceIdentifier
  {
    public ResourceKind Kind;
    public string Key;
    public Type DataType;
  }
}
