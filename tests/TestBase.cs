using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from a fresh engine, server and services, and ends with no exception logged.
/// </summary>
public abstract class TestBase : IDisposable
{
    protected TestBase()
    {
        Host.Reset();
        Engine.Log = TextWriter.Null;
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Exceptions);
    }
}
