/*
 * Makes the generated Android resource constants available under the QUAREVO namespace through
 * inheritance.
 */
using _Microsoft.Android.Resource.Designer;

namespace QUAREVO;

public class Resource : ResourceConstant
{
}
