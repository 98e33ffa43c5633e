// Stand-in for the outside crash-report library BugSplatDotNet. The crash-report service is a host:
// nothing is uploaded, every post reports failure, so the archives stay on this machine.
using System;
using TS.Common;

namespace BugSplatDotNet
{
    public class PostResult
    {
        public bool Successful { get; set; }
    }

    public class BugSplat : IDisposable
    {
        public BugSplat(string database, string application, string version)
        {
        }

        public PostResult Post(UploadEventArgs args)
        {
            return new PostResult { Successful = false };
        }

        public void Dispose()
        {
        }
    }
}
