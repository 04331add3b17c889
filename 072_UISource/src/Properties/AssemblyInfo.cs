using System.Runtime.CompilerServices;

// SystemFunction (079) backs up and restores parameters through ParameterBackupContext's internal context cache.
[assembly: InternalsVisibleTo("SystemFunction")]
