/*
 * Passes memory-snapshot requests to functions on the Lua side through the held NLua instance,
 * first making sure the output folder exists. One call dumps a snapshot, and another compares two
 * earlier result files.
 */
using System;
using System.IO;
using LuaNet;

namespace Diagnosis.Model
{
    internal class LuaDiagnosisModel : IDisposable
    {
        private LuaNet.NLua nLua;
        private bool disposedValue;

        internal LuaDiagnosisModel(LuaNet.NLua nLua)
        {
            this.nLua = nLua;
        }

        internal void DumpMemorySnapshot(string path, string fileName, int maxRescords, string objectName = null,
            object targetObject = null)
        {
            // CreateDirectory also builds any missing parent folders, so a nested path works.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // Arguments go positionally in this order; objectName and targetObject stay null when
            // omitted.
            nLua.CallFunction("cPublications.m_cMethods.DumpMemorySnapshot", path, fileName, maxRescords, objectName, targetObject);
        }

        internal void DumpMemorySnapshotComparedFile(string path, string fileName, int maxRescords, string resultFilePathOld,string resultFilePathNew)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            nLua.CallFunction("cPublications.m_cMethods.DumpMemorySnapshotComparedFile", path , fileName, maxRescords, resultFilePathOld, resultFilePathNew);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag only marks the object as disposed; nothing held is released here.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
