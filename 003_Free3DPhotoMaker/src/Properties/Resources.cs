using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
namespace Free3DPhotoMaker.Properties
{
	[System.Diagnostics.DebuggerNonUserCode]
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (Object.ReferenceEquals(resourceMan, null))
				{
					ResourceManager temp = new ResourceManager("Free3DPhotoMaker.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return resourceCulture;
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				resourceCulture = value;
			}
		}

		internal static string ColoredAlg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1006), resourceCulture));
			}
		}

		internal static string DarkAlg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1030), resourceCulture));
			}
		}

		internal static string ErrCancel
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1048), resourceCulture));
			}
		}

		internal static string ErrCreateResult
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1070), resourceCulture));
			}
		}

		internal static string ErrInvalidParams
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1104), resourceCulture));
			}
		}

		internal static string ErrLoadSource
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1140), resourceCulture));
			}
		}

		internal static string ErrMemory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1170), resourceCulture));
			}
		}

		internal static string ErrOk
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1192), resourceCulture));
			}
		}

		internal static string ErrProcess
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1206), resourceCulture));
			}
		}

		internal static System.Drawing.Icon FormIcon
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object obj = ResourceManager.GetObject(ResourceText.TextLookup.Tsqe2e99g(1230), resourceCulture);
				return (System.Drawing.Icon)obj;
			}
		}

		internal static System.Drawing.Bitmap Glasses
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object obj = ResourceManager.GetObject(ResourceText.TextLookup.Tsqe2e99g(1250), resourceCulture);
				return (System.Drawing.Bitmap)obj;
			}
		}

		internal static string GrayAlg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1268), resourceCulture));
			}
		}

		internal static System.Drawing.Icon MainIcon
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object obj = ResourceManager.GetObject(ResourceText.TextLookup.Tsqe2e99g(1286), resourceCulture);
				return (System.Drawing.Icon)obj;
			}
		}

		internal static System.Drawing.Bitmap OpenFolder
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				object obj = ResourceManager.GetObject(ResourceText.TextLookup.Tsqe2e99g(1306), resourceCulture);
				return (System.Drawing.Bitmap)obj;
			}
		}

		internal static string OptimizedAlg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1330), resourceCulture));
			}
		}

		internal static string YellowAlg
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (string)(ResourceManager.GetString(ResourceText.TextLookup.Tsqe2e99g(1358), resourceCulture));
			}
		}
	}
}
