/*
 * Checks one file path by requiring the file to have a non-zero length, and returns ValidationOk
 * or ValidationError named after the file.
 */
using System;
using System.IO;
namespace Elvera.AddIn.Utils.InstallationIntegrity
{
    public class FileAccessValidator : IComponentValidator
    {
        private readonly string fullFilePath;
        private readonly Func<FileInfo, bool> validate;

        public FileAccessValidator(string fullFilePath)
        {
            this.fullFilePath = fullFilePath;
            // Length throws for a missing file, and the catch turns that into an error carrying
            // the exception text; a zero-byte file gives "Condition is false".
            validate = fi => fi.Length > 0;
        }

        public IValidationResult Validate()
        {
            try
            {
                var fileInfo = new FileInfo(fullFilePath);
                if (validate(fileInfo))
                {
                    return new ValidationOk($@"File: {fileInfo.Name}");
                }
                return new ValidationError($@"File: {Path.GetFileName(fullFilePath)}", "Condition is false");
            }
            catch (Exception ex)
            {
                return new ValidationError($@"File: {Path.GetFileName(fullFilePath)}", ex.Message);
            }
        }
    }
}
