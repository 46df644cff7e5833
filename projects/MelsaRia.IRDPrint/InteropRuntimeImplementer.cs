// Written for the build: the member of InteropDotNet (the rest is in InteropDotNet/) that x9TIF, x9JPG and
// x9PNG call. It binds an interface's [RuntimeDllImport] methods to the native library found at run
// time in the folder given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace InteropDotNet
{
    public static class InteropRuntimeImplementer
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        /// <summary>
        /// Builds (once per interface and folder) a class whose methods call the library's exports
        /// named by each method's RuntimeDllImport attribute, and returns an instance of it.
        /// </summary>
        public static T CreateInstance<T>(string libraryPath) where T : class
        {
            Type iface = typeof(T);
            string key = iface.FullName + "|" + libraryPath;
            lock (s_types)
            {
                if (!s_types.TryGetValue(key, out Type type))
                {
                    type = Implement(iface, libraryPath);
                    s_types[key] = type;
                }
                return (T)Activator.CreateInstance(type);
            }
        }

        private static Type Implement(Type iface, string libraryPath)
        {
            string name = iface.Name + "_" + s_types.Count;
            ModuleBuilder module = AppDomain.CurrentDomain
                .DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Run)
                .DefineDynamicModule(name);
            TypeBuilder tb = module.DefineType(name, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.Class);
            tb.AddInterfaceImplementation(iface);

            foreach (MethodInfo method in iface.GetMethods())
            {
                RuntimeDllImportAttribute import = method.GetCustomAttributes(typeof(RuntimeDllImportAttribute), false)
                    .Cast<RuntimeDllImportAttribute>().First();
                ParameterInfo[] parameters = method.GetParameters();
                Type[] types = parameters.Select(p => p.ParameterType).ToArray();

                MethodBuilder native = tb.DefinePInvokeMethod(method.Name + "_native",
                    LibraryFile(libraryPath, import.LibraryFileName), import.EntryPoint ?? method.Name,
                    MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.PinvokeImpl | MethodAttributes.HideBySig,
                    CallingConventions.Standard, method.ReturnType, types, import.CallingConvention, import.CharSet);
                native.SetImplementationFlags(MethodImplAttributes.PreserveSig);
                for (int i = 0; i < parameters.Length; i++)
                    native.DefineParameter(i + 1, parameters[i].Attributes, parameters[i].Name);

                MethodBuilder impl = tb.DefineMethod(method.Name,
                    MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                    method.ReturnType, types);
                ILGenerator il = impl.GetILGenerator();
                for (int i = 1; i <= parameters.Length; i++)
                    il.Emit(OpCodes.Ldarg, i);
                il.Emit(OpCodes.Call, native);
                il.Emit(OpCodes.Ret);
                tb.DefineMethodOverride(impl, method);
            }
            return tb.CreateType();
        }

        /// <summary>
        /// The library file in the folder ("amplib.dll" on Windows, "libamplib.so" here), or the bare
        /// name for the loader to find when the folder has none.
        /// </summary>
        private static string LibraryFile(string libraryPath, string name)
        {
            foreach (string candidate in new[] { name + ".dll", "lib" + name + ".so" })
            {
                string file = Path.Combine(libraryPath ?? "", candidate);
                if (File.Exists(file))
                {
                    LibraryLoaderTrace.TraceInformation("Binding {0} to {1}", name, file);
                    return file;
                }
            }
            LibraryLoaderTrace.TraceWarning("{0} not found in {1}", name, libraryPath);
            return name;
        }
    }
}
