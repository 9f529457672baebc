/*
 * Holds three support classes: a resource accessor that lazily builds one ResourceManager over
 * this assembly's embedded resources and reads a form icon through it, an application-settings
 * class that exposes one shared instance, and a wirer that fills a type's public fields with
 * delegates over methods found by metadata token in the assembly's manifest module. The
 * constructors of each class call the same ComponentInitializer.UdrJCU7z6PTyK routine. Most
 * framework calls go through small static helpers, many of which take object arguments and cast
 * them back inside.
 */
#pragma warning disable 8981
namespace FreeVideoToApp.Properties
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	internal class Resources
	{
		/// <summary>
		/// Stays null until the first read of ResourceManager, which builds the manager and caches
		/// it here for later reads.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Null unless Culture is set. It is passed straight to GetObject, where a null culture
		/// makes the resource manager use the current UI culture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal Resources()
		{
			InitializeResources();
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Creates the manager only on first access. The base name must match an embedded
				// resource in this assembly, or reading a resource through it later throws
				// MissingManifestResourceException.
				if (IsSameReference(resourceMan, null))
				{
					global::System.Resources.ResourceManager manager = new global::System.Resources.ResourceManager("FreeVideoToApp.Properties.Resources", GetTypeFromHandle(typeof(Resources).TypeHandle).Assembly);
					resourceMan = manager;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return resourceCulture;
			}
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				resourceCulture = value;
			}
		}

		internal static global::System.Drawing.Icon FormIcon
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Looks up the entry under the key returned by
				// ResourceStrings.ResourceKeys.q2HPv9tfm and casts it. A missing key yields null,
				// which passes through the cast, while an entry of another type throws
				// InvalidCastException.
				object obj = GetResourceObject(ResourceManager, ResourceStrings.ResourceKeys.q2HPv9tfm(8520), resourceCulture);
				return (global::System.Drawing.Icon)obj;
			}
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeResources()
		{
			ComponentInitializer.UdrJCU7z6PTyK();
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsSameReference(object n0, object n1)
		{
			return object.ReferenceEquals(n0, n1);
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Type GetTypeFromHandle(global::System.RuntimeTypeHandle n0)
		{
			return global::System.Type.GetTypeFromHandle(n0);
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetResourceObject(object n0, object n1, object n2)
		{
			// Unpacks the object arguments to their real types, so a wrong argument type throws
			// InvalidCastException here instead of in the caller.
			return ((global::System.Resources.ResourceManager)n0).GetObject((string)n1, (global::System.Globalization.CultureInfo)n2);
		}
	}
}
#pragma warning restore 8981
#pragma warning disable 8981
namespace FreeVideoToApp.Properties
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
	internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
	{
		/// <summary>
		/// Assigned once by the static constructor, so Default returns the same instance on every
		/// call.
		/// </summary>
		private static Settings defaultInstance;

		public static Settings Default
		{
			[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return defaultInstance;
			}
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Settings()
		{
			InitializeSettings();
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static Settings()
		{
			// Runs the shared initializer before the first Settings instance exists. The instance
			// constructor then calls it a second time.
			InitializeSettings();
			// Passes the new instance through SettingsBase.Synchronized, casts the result back to
			// Settings and keeps it as the value Default returns.
			defaultInstance = (Settings)SynchronizeSettings(new Settings());
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeSettings()
		{
			ComponentInitializer.UdrJCU7z6PTyK();
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object SynchronizeSettings(object n0)
		{
			return global::System.Configuration.SettingsBase.Synchronized((global::System.Configuration.SettingsBase)n0);
		}
	}
}
#pragma warning restore 8981
#pragma warning disable 8981
namespace ReflectionWiring
{
	internal class FieldDelegateWirer
	{
		/// <summary>
		/// Set in the static constructor, which the runtime runs before BindFieldDelegates can
		/// execute, so the resolve calls below always get a module. It is stored as object and cast
		/// back by the helpers.
		/// </summary>
		internal static object ManifestModule;

		internal delegate void ValueCallback(object o);

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void BindFieldDelegates(int typemdt)
		{
			// Adds the TypeDef table prefix 0x02000000 to a row number: typemdt 5 gives token
			// 0x02000005, row five of the type definition table. The resolved type is also the
			// delegate type for every field below, so it must derive from a delegate.
			global::System.Type delegateType = ResolveType2(ManifestModule, 33554432 + typemdt);
			// The parameterless GetFields returns only public fields. A type with none leaves the
			// loop with nothing to do.
			global::System.Reflection.FieldInfo[] array = delegateType.GetFields();
			for (int num = 0; num < array.Length; num++)
			{
				global::System.Reflection.FieldInfo fieldInfo = array[num];
				// A field token carries table prefix 0x04. Adding 0x06000000 turns it into a 0x0A
				// member-reference token with the same row: field 0x04000012 maps to 0x0A000012. A
				// token that resolves to nothing makes ResolveMethod throw.
				global::System.Reflection.MethodInfo method = (global::System.Reflection.MethodInfo)ResolveMethodHandle(ManifestModule, GetMetadataToken(fieldInfo) + 100663296);
				// The null target means each field must be static. The delegate uses the declaring
				// type as its delegate type, so a method whose signature does not fit makes
				// CreateDelegate throw.
				SetFieldValue(fieldInfo, null, (global::System.MulticastDelegate)CreateDelegateFromMethod(delegateType, method));
			}
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FieldDelegateWirer()
		{
			InitializeModule();
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static FieldDelegateWirer()
		{
			InitializeModule();
			// Runs after the shared initializer and captures the manifest module of the assembly
			// that holds this class.
			ManifestModule = GetManifestModule(GetTypeOfHandle(typeof(FieldDelegateWirer).TypeHandle).Assembly);
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Type ResolveType2(object n0, int n1)
		{
			return ((global::System.Reflection.Module)n0).ResolveType(n1);
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetMetadataToken(object n0)
		{
			return ((global::System.Reflection.MemberInfo)n0).MetadataToken;
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ResolveMethodHandle(object n0, int n1)
		{
			return ((global::System.Reflection.Module)n0).ResolveMethod(n1);
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateDelegateFromMethod(global::System.Type n0, object n1)
		{
			return global::System.Delegate.CreateDelegate(n0, (global::System.Reflection.MethodInfo)n1);
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void SetFieldValue(object n0, object n1, object n2)
		{
			((global::System.Reflection.FieldInfo)n0).SetValue(n1, n2);
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeModule()
		{
			ComponentInitializer.UdrJCU7z6PTyK();
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static global::System.Type GetTypeOfHandle(global::System.RuntimeTypeHandle n0)
		{
			return global::System.Type.GetTypeFromHandle(n0);
		}

		[global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetManifestModule(object n0)
		{
			return ((global::System.Reflection.Assembly)n0).ManifestModule;
		}
	}
}
#pragma warning restore 8981
