/*
 * Logs a message to Unity's console with the calling method, its directory, file name and line
 * number. The Conditional attributes keep these calls only in editor and development builds;
 * elsewhere the calls and their argument evaluation are removed. Log, LogError and LogWarning each
 * forward to Print, which reads the caller's stack frame and picks the matching Debug method.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace AlriLin.Utilities.Debugging
{
    /// <summary>
    ///     デバッグビルドでデバッグを行うためのクラス
    /// </summary>
    public static class DebugRuntime
    {
        public enum DebugType
        {
            Log,
            Error,
            Warning
        }

        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        public static void Log(string msg, int stackNumber = 1)
        {
            Print(msg, DebugType.Log, stackNumber);
        }

        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        public static void LogError(string msg, int stackNumber = 1)
        {
            Print(msg, DebugType.Error, stackNumber);
        }

        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        public static void LogWarning(string msg, int stackNumber = 1)
        {
            Print(msg, DebugType.Warning, stackNumber);
        }

        [Conditional("UNITY_EDITOR")]
        [Conditional("DEVELOPMENT_BUILD")]
        private static void Print(string msg, DebugType type, int stackNumber = 1)
        {
            var sb = new StringBuilder();
            sb.AppendLine(msg);
            // Frame 0 is Print and frame 1 the public log method, so with the default 1 this
            // selects frame 2, the code that called Log; true requests file and line information.
            var frame = new StackFrame(stackNumber + 1, true);
            sb.AppendLine("Caller : " + frame.GetMethod().ReflectedType + "/" + CallerMember(frame.GetMethod().Name));
            // Without debug symbols the file name is null, so the Path line is skipped and
            // FileLine shows 0.
            var path = frame.GetFileName() ?? string.Empty;
            sb.AppendLine(string.Empty);
            if (path != string.Empty)
            {
                sb.AppendLine("Path : " + Directory.GetParent(path));
            }

            sb.AppendLine(string.Empty);
            sb.AppendLine("FileName : " + Path.GetFileName(frame.GetFileName()));
            sb.AppendLine(string.Empty);
            sb.AppendLine("FileLine : " + frame.GetFileLineNumber());
            switch (type)
            {
                case DebugType.Log:
                    Debug.Log(sb.ToString());
                    break;
                case DebugType.Error:
                    Debug.LogError(sb.ToString());
                    break;
                case DebugType.Warning:
                    Debug.LogWarning(sb.ToString());
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        private static string CallerMember(string callerMemberLine)
        {
            // Turns the runtime names of constructors, static constructors and finalizers into
            // readable words; other names pass through unchanged.
            switch (callerMemberLine)
            {
                case ".ctor":
                    return "Constructor";
                case ".cctor":
                    return "StaticConstructor";
                case "Finalize":
                    return "Destructor";
                default:
                    return callerMemberLine;
            }
        }
    }
}
