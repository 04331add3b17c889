#pragma warning disable 1591

namespace DataRecoveryTool.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DataRecoveryTool.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string NcConfig_Browse {
            get {
                return ResourceManager.GetString("NcConfig.Browse", resourceCulture);
            }
        }
        
        public static string NcConfig_Cancel {
            get {
                return ResourceManager.GetString("NcConfig.Cancel", resourceCulture);
            }
        }
        
        public static string NcConfig_Close {
            get {
                return ResourceManager.GetString("NcConfig.Close", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_AllSetting {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.AllSetting", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_AlreadyExistFileWithSameFile {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.AlreadyExistFileWithSameFile", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_BackupData_B {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.BackupData_B", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_BackupDataToSoloFile {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.BackupDataToSoloFile", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_BackupFinish {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.BackupFinish", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_ClickCloseToFinish {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.ClickCloseToFinish", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_ConfirmRestoreMachineData {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.ConfirmRestoreMachineData", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_CreateDate {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.CreateDate", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_DataBackupToFileComplete {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.DataBackupToFileComplete", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_DataDirNotCorrespond {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.DataDirNotCorrespond", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_DataRestore {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.DataRestore", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_DataRestoreComplete {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.DataRestoreComplete", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_DetailInformation {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.DetailInformation", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_DiskSpaceLack {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.DiskSpaceLack", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_FailedToBackupData {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.FailedToBackupData", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_FailedToRestore {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.FailedToRestore", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_FileNotExist {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.FileNotExist", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_HowToNameBackupFile {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.HowToNameBackupFile", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_ImportAppSetupPath {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.ImportAppSetupPath", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_ImportDataFromFile {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.ImportDataFromFile", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_ImportWhichDataCollection {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.ImportWhichDataCollection", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_InvalidPackage {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.InvalidPackage", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_LoadConfigFileError {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.LoadConfigFileError", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_MachineData {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.MachineData", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_MachineDataIsSpecial {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.MachineDataIsSpecial", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_MachineModelNotMatch {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.MachineModelNotMatch", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_NameForBackupFile {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.NameForBackupFile", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_NoDataRestored {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.NoDataRestored", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_NoDataToBackup {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.NoDataToBackup", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_NoDescriptor {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.NoDescriptor", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_PleaseSelectFileToRestore {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.PleaseSelectFileToRestore", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_PortConfigInformation {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.PortConfigInformation", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_PortMappingInformation {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.PortMappingInformation", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_RestoreData_R {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.RestoreData_R", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_RestoreFinish {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.RestoreFinish", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_SaveBackupFileInThisDirectory {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.SaveBackupFileInThisDirectory", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_SelectImportDataAppPath {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.SelectImportDataAppPath", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_SelectImportDataPackage {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.SelectImportDataPackage", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_SetImportData {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.SetImportData", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_SoftwareName {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.SoftwareName", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_SoftwarePathInvalid {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.SoftwarePathInvalid", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_SoftwarePathInvalidNotFound {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.SoftwarePathInvalidNotFound", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_SoftwareVer {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.SoftwareVer", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_UserBackupData {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.UserBackupData", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_UserData {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.UserData", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_UserParameter {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.UserParameter", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_UserThisWizardToBR {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.UserThisWizardToBR", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_VersionNotMatch {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.VersionNotMatch", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_WelcomeToBRWizard {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.WelcomeToBRWizard", resourceCulture);
            }
        }
        
        public static string NcConfig_DataBR_WhatToDo {
            get {
                return ResourceManager.GetString("NcConfig.DataBR.WhatToDo", resourceCulture);
            }
        }
        
        public static string NcConfig_Finish_F {
            get {
                return ResourceManager.GetString("NcConfig.Finish_F", resourceCulture);
            }
        }
        
        public static string NcConfig_LeftBracketPreviousStep {
            get {
                return ResourceManager.GetString("NcConfig.LeftBracketPreviousStep", resourceCulture);
            }
        }
        
        public static string NcConfig_NextStepRightBracket {
            get {
                return ResourceManager.GetString("NcConfig.NextStepRightBracket", resourceCulture);
            }
        }
    }
}
