/*
 * Extends Command with a browser FileList and an UploadInitiated flag, which is false until set.
 */
using CS2JS;

using CS2JS.JavaScript.HTML;

using CS2JS.DotNet;

using DORSANIA.Attributes;

      
using DORSANIA.Controls;

namespace DORSANIA.Commands
{
    public class FileUploadTrigger : Command
    {
        public FileList Files;
        public bool UploadInitiated;
    }

}
