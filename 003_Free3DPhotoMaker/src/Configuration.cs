using System;
using System.IO;
using Microsoft.Win32;
using AlnoZa.Utils;

namespace Free3DPhotoMaker
{
  /// <summary>003's settings: the keys, their defaults, which of them persist in the program's registry key.</summary>
  public class Configuration
  {
    public const string MainFormName = "MainFormName";
    public const string OutputFile = "OutputFile";
    public const string ShowPreview = "ShowPreview";
    public const string UseSingleImage = "UseSingleImage";
    public const string FirstRun = "FirstRun";
    public const string DoNotShowWelcomeScreen = "DoNotShowWelcomeScreen";
    public const string UseMultiCore = "UseMultiCore";
    public const string AvailableAlgorithms = "AvailableAlgorithms";

    private readonly RegistryKey regKey;

    public Configuration(RegistryKey regKey)
    {
      this.regKey = regKey;
      ConfigHolder = new PropsProvider(new RegistryPropsReader(regKey));
    }

    public PropsProvider ConfigHolder { get; private set; }

    public void InitStorableKeyList()
    {
      string pictures = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
      if (pictures.Length == 0)
        pictures = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      IPropsSaveToHelper helper = ConfigHolder;
      helper.AddStorableValue(OutputFile, Path.Combine(pictures, "3DPhoto.jpg"));
      helper.AddStorableValue(ShowPreview, true);
      helper.AddStorableValue(UseSingleImage, false);
      helper.AddStorableValue(FirstRun, true);
      helper.AddStorableValue(DoNotShowWelcomeScreen, false);
      helper.AddStorableValue(UseMultiCore, true);
    }

    public void Save()
    {
      ((IPropsSaveToHelper)ConfigHolder).SaveTo(new RegistryPropsWriter(regKey));
    }
  }
}
