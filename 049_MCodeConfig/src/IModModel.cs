/*
 * Contract for a config tree node: parent branch, kind, optional data type, and name and value
 * each with a validity flag and message.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;

namespace MCodeConfig
{
    public interface IModModel
    {
        IModBranchNode Parent { get;}

        ModType ModType { get; }
        DataType? DataType { get; }
        string Value { get; }
        bool ValueIsValid { get; }
        string ValueInvalidMessage { get; }
        string Name { get; }
        bool NameIsValid { get; }
        string NameInvalidMessage { get; }
        /// <summary>
        /// Reports validity as the result and writes any explanation into message.
        /// </summary>
        bool CheckValueIsValid(string value,ref string message);
        bool CheckNameIsValid(string name, ref string message);
        ICommand OnEditBeginCommand { get; }
        ICommand OnEditorEndCommand { get; }
        Object MainViewModel { get; set; }
        
    }
}
