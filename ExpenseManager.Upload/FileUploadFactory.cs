/*
 * Base class for saving uploaded bytes into a chosen directory. A caller sets UploadPath, which
 * must already exist, then calls UploadFile. Subclasses decide through ValidateFile whether the
 * write happens and supply the message that is returned. After a write, _fileName holds the full
 * saved path, so FileName and FileExtension then describe the saved file.
 */
using System;
using System.Globalization;
using System.IO;

namespace ExpenseManager.Upload
{
    public abstract class FileUploadFactory
    {
        protected string _fileName;
        private string _uploadPath;
        /// <summary>
        /// Set by subclasses in ValidateFile and exposed through IsValid.
        /// </summary>
        protected bool _IsValid;
        protected abstract bool ValidateFile();
        public abstract string GetMessage();
        public virtual string FileName
        {
            get
            {
                return Path.GetFileName(this._fileName);
            }
        }

        public virtual string FileExtension
        {
            get
            {
                return Path.GetExtension(this._fileName);
            }
        }

        public virtual bool IsValid
        {
            get
            {
                return _IsValid;
            }
        }

        public string UploadPath
        {
            get {
                return this._uploadPath;
            }
            set {
                if (Directory.Exists(value))
                {
                    this._uploadPath = value;
                }
                else {
                    throw new PathNotFoundException("Upload Path Does Not Exist");
                }
            }
        }

        protected string FileUploadPath
        {
            get
            {
                return Path.Combine(this._uploadPath, Path.GetFileNameWithoutExtension(this.FileName) + "$"+ DateTime.Now.ToString().Replace("/","-").Replace(":", "-") + FileExtension);
            }

        }
        public virtual string UploadFile(string fileName, byte[] fileBytes)
        {

            // ValidateFile runs before _fileName is assigned, so it sees the previous file name,
            // or null on the first call.
            if (this.ValidateFile())
            {
                this._fileName = fileName;
                // A 17-digit timestamp goes before the extension: "report.csv" is saved as
                // "report" plus the digits plus ".csv".
                string FileNamePath = Path.Combine(this._uploadPath, Path.GetFileNameWithoutExtension(this.FileName) + DateTime.Now.ToString("MMddyyyyHHmmssfff", CultureInfo.InvariantCulture) + FileExtension);
                // CreateNew throws if a file with that path already exists rather than overwriting
                // it.
                FileStream stream = new FileStream(FileNamePath, FileMode.CreateNew, FileAccess.ReadWrite);
                try
                {
                    stream.Write(fileBytes, 0, fileBytes.Length);
                    stream.Flush();
                }
                finally
                {
                    this._fileName = FileNamePath;
                    stream.Close();
                }

            }
            // The message is returned whether or not validation passed.
            return GetMessage();
        }
    }
}
