// Stand-in for the framework: the trace log the program writes errors and notes to, in the three forms its files reach it
// (namespace DevExpress.Persistent.Base.Tracing, "Tracing.Tracer" and a plain "Tracer"); only what it calls.
using System;
using System.Diagnostics;

namespace DevExpress.Persistent.Base.Tracing
{
    public static class Tracer
    {
        public static void LogError(Exception exception) => Trace.WriteLine(DateTime.Now.ToString("s") + " Error: " + exception);
        public static void LogError(string text) => Trace.WriteLine(DateTime.Now.ToString("s") + " Error: " + text);
        public static void LogText(string text) => Trace.WriteLine(DateTime.Now.ToString("s") + " " + text);
    }
}

/// <summary>Reached as "Tracing.Tracer" from files that import DevExpress.Persistent.Base.</summary>
public sealed class Tracing
{
    public static Tracing Tracer { get; } = new Tracing();
    public void LogError(Exception exception) => DevExpress.Persistent.Base.Tracing.Tracer.LogError(exception);
    public void LogError(string text) => DevExpress.Persistent.Base.Tracing.Tracer.LogError(text);
    public void LogText(string text) => DevExpress.Persistent.Base.Tracing.Tracer.LogText(text);
}

/// <summary>Reached as a plain "Tracer" from files with or without the import of DevExpress.Persistent.Base.Tracing.</summary>
public static class Tracer
{
    public static void LogError(Exception exception) => DevExpress.Persistent.Base.Tracing.Tracer.LogError(exception);
    public static void LogError(string text) => DevExpress.Persistent.Base.Tracing.Tracer.LogError(text);
    public static void LogText(string text) => DevExpress.Persistent.Base.Tracing.Tracer.LogText(text);
}
