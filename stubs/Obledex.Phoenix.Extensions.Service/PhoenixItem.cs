// Stand-in for the Obledex.Phoenix runtime's object-tree item contracts (Obledex.Phoenix.Extensions.PhoenixItem,
// not available): the tree that IGService.GetGRoot() hands out, item by item (objects, containers, properties,
// methods and references to items met higher up).
using System;
using System.Collections.Generic;

namespace Obledex.Phoenix.Extensions.PhoenixItem
{
    public enum PhoenixItemType
    {
        Object,
        Container,
        Property,
        Method,
        Reference,
    }

    /// <summary>One entry of the tree: its kind, its path, and the typed view of it (IPhoenixObject, IPhoenixProperty ...).</summary>
    public interface IPhoenixItem
    {
        PhoenixItemType Type { get; }

        /// <summary>The path of the entry ("Phoenix.G.A.B[0]").</summary>
        string Path { get; }

        T GetItem<T>() where T : class;
    }

    /// <summary>An object: its members by name.</summary>
    public interface IPhoenixObject
    {
        IEnumerable<KeyValuePair<string, IPhoenixItem>> SubItems { get; }
    }

    /// <summary>A collection: its items by position, and the entries reached through its indexer (dictionary keys).</summary>
    public interface IPhoenixContainer
    {
        IList<IPhoenixItem> SubItems { get; }

        IEnumerable<KeyValuePair<object, IPhoenixItem>> Indexer { get; }
    }

    public interface IPhoenixProperty
    {
        Type Type { get; }

        /// <summary>Reads the value; null when the property cannot be read.</summary>
        Func<object> GetFunc { get; }
    }

    public interface IPhoenixMethod
    {
        Type ReturnType { get; }
    }

    /// <summary>An entry whose value is an object already met at another path.</summary>
    public interface IPhoenixReference
    {
        string RefPath { get; }
    }
}
