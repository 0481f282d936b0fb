/*
 * Data shapes for security containers and for security status. SecurityStatusResult is annotated
 * with the Common dataset and column descriptor attributes.
 */
namespace DORLERIA.Security.Data
{
    public class SecurityContainerResult
    {
        public string Name;
        public string ContainerKind;
    }

    [Common.DataSetDescriptor( null, null, true )]
    public class SecurityStatusResult
    {
        /// <summary>
        /// CommonName, HasPrivateKey and KeyID pass true as the second argument and end with a
        /// string: header for CommonName, and property for the other two. All other columns pass
        /// false there and null at the end. Disposition is typed object, so any value can be stored
        /// in it.
        /// </summary>
        [Common.ColumnDescriptor( null, true, null, false, false, null, 0, null, null, "header" )]
        public string CommonName;

        [Common.ColumnDescriptor( null, false, null, false, false, null, 0, null, null, null )]
        public object Disposition;

        [Common.ColumnDescriptor( null, true, null, false, false, null, 0, null, null, "property" )]
        public bool HasPrivateKey;

        [Common.ColumnDescriptor( null, true, null, false, false, null, 0, null, null, "property" )]
        public string KeyID;

        [Common.ColumnDescriptor( null, false, null, false, false, null, 0, null, null, null )]
        public string UserName;

        [Common.ColumnDescriptor( null, false, null, false, false, null, 0, null, null, null )]
        public string WorkspaceURI;

        [Common.ColumnDescriptor( null, false, null, false, false, null, 0, null, null, null )]
        public string FileName;

        [Common.ColumnDescriptor( null, false, null, false, false, null, 0, null, null, null )]
        public string RepositoryURI;
    }
}
