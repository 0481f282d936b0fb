/*
 * Declares C# signatures for loader runtime routines whose bodies are given as JavaScript through
 * [JavaScript] attributes: twenty-six name a .js file, and Warning and InstallConsoleHook carry
 * inline code. Every method except InstallConsoleHook throws NotSupportedException from
 * FailUnsupported when run as C#. So they serve only as typed declarations for C# code to call.
 * InstallConsoleHook alone forwards its callback to JavaScript.RTE.Host.HookConsole.
 */
using System;

using CS2JS.Attributes;

namespace CS2JS.Loader
{
    public static class CoreLoader
    {

        /// <summary>
        /// The argument here is a file name rather than inline code, and the same holds for every
        /// method down to TypeMatch.
        /// </summary>
        [JavaScript("LoaderHeader.js")]
        public static void LoaderHeader()
        {
            // Throwing keeps this from running as C#; the working body is the JavaScript named
            // above.
            throw FailUnsupported();
        }


        [JavaScript("LoaderTrailer.js")]
        public static void LoaderTrailer()
        {
            throw FailUnsupported();
        }

        
        [JavaScript("LoadComponent.js")]
        public static void LoadComponent(string name, Action callback)
        {
            throw FailUnsupported();
        }

        
        [JavaScript("LoadStylesheet.js")]
        public static void LoadStylesheet(string name, Action callback)
        {
            throw FailUnsupported();
        }
        
        
        [JavaScript("LoadScript.js")]
        public static void LoadScript(string name, Action callback)
        {
            throw FailUnsupported();
        }


        [JavaScript("ComponentBegin.js")]
        public static void ComponentBegin(string modulename, Action callback)
        {
            throw FailUnsupported();
        }


        [JavaScript("ComponentEnd.js")]
        public static void ComponentEnd(string modulename)
        {
            throw FailUnsupported();
        }


        [JavaScript("ComponentInstall.js")]
        public static void ComponentInstall(object t, object m)
        {
            throw FailUnsupported();
        }


        [JavaScript("TypeQualify.js")]
        public static Type TypeQualify(object argument)
        {
            // Methods with a return type still compile without a return statement, because their
            // body ends in a throw.
            throw FailUnsupported();
        }


        [JavaScript("TypeInstance.js")]
        public static object TypeInstance(object argument)
        {
            throw FailUnsupported();
        }


        [JavaScript("TypeParameter.js")]
        public static Type TypeParameter(Type type, object p)
        {
            throw FailUnsupported();
        }
        
        
        [JavaScript("TypeObjectSetup.js")]
        public static Type TypeObjectSetup(Type type)
        {
            throw FailUnsupported();
        }


        [JavaScript("InstanceCreateCommon.js")]
        public static object InstanceCreateCommon(object type)
        {
            throw FailUnsupported();
        }


        [JavaScript("InstanceCreateDefault.js")]
        public static object InstanceCreateDefault(object type)
        {
            throw FailUnsupported();
        }


        [JavaScript("InstanceObjectSetup.js")]
        public static object InstanceObjectSetup(object instance, object type, bool recursing = false)
        {
            throw FailUnsupported();
        }


        [JavaScript("InstanceObjectProperties.js")]
        public static void InstanceObjectProperties(object instance, Type type)
        {
            throw FailUnsupported();
        }


        [JavaScript("InstanceObjectInitializers.js")]
        public static void InstanceObjectInitializers(object instance, Type type)
        {
            throw FailUnsupported();
        }


        [JavaScript("ConvertException.js")]
        public static string ConvertException(Exception ex)
        {
            throw FailUnsupported();
        }


        /// <summary>
        /// Because args is params, C# callers list the arguments after mu as separate values, and
        /// they arrive as one object array.
        /// </summary>
        [JavaScript("VirtualCall.js")]
        public static object VirtualCall(object e, string mu, params object[] args)
        {
            throw FailUnsupported();
        }


        [JavaScript("DelegateCall.js")]
        public static object DelegateCall(object e)
        {
            throw FailUnsupported();
        }


        [JavaScript("DelegateConvert.js")]
        public static object DelegateConvert(object e)
        {
            throw FailUnsupported();
        }

        
        [JavaScript("DelegateCombine.js")]
        public static object DelegateCombine(object c, object h)
        {
            throw FailUnsupported();
        }


        [JavaScript("DelegateRemove.js")]
        public static object DelegateRemove(object c, object h)
        {
            throw FailUnsupported();
        }


        /// <summary>
        /// TypeCast, TypeCastAs and TypeMatch share the (object, Type) parameters and differ only
        /// in declared return type: object, object and bool.
        /// </summary>
        [JavaScript("TypeCast.js")]
        public static object TypeCast(object e, Type t)
        {
            throw FailUnsupported();
        }


        [JavaScript("TypeCastAs.js")]
        public static object TypeCastAs(object e, Type t)
        {
            throw FailUnsupported();
        }
        

        [JavaScript("TypeMatch.js")]
        public static bool TypeMatch(object e, Type t)
        {
            throw FailUnsupported();
        }


        /// <summary>
        /// Inline JavaScript whose only statement is commented out, so the function ignores its
        /// message.
        /// </summary>
        [JavaScript("function(m) { /*console.log(m) */ }")]
        public static void Warning(string m)
        {
            throw FailUnsupported();
        }


        /// <summary>
        /// The originals are saved before console.log and console.warn are replaced, so each
        /// wrapper calls the original and not itself, then passes the message to the callback with
        /// 100 for log or 300 for warn. The closing notice uses the saved log, so it reaches the
        /// console but not the callback.
        /// </summary>
        [JavaScript(@"function(callback)
            {
                var d = $DJ(callback);
                var plog = console.log;
                var pwarn = console.warn;

                console.log = function(m) { plog(m); d(m, 100); };
                console.warn = function(m) { pwarn(m); d(m, 300); };

                plog(""U4490-05: log hook installed."");
            }")]
        public static void InstallConsoleHook(Action<string, int> callback)
        {
            // The callback keeps the same (message, level) shape the inline JavaScript uses, and
            // is handed on unchanged.
            JavaScript.RTE.Host.HookConsole(callback);
        }


        /// <summary>
        /// Returns rather than throws, so each caller writes throw FailUnsupported() and C# sees
        /// that the method never ends normally.
        /// </summary>
        static Exception FailUnsupported()
        {
            return new NotSupportedException("E2098-01: [CoreLoader] is not a C# program.");
        }

    }
}
