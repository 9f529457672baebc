namespace AlnoZa.ImageUtils
{
  /// <summary>File-dialog filters for the image types the suite reads and writes.</summary>
  public static class ImageUtils
  {
    public static string GetOpenDialogFilter()
    {
      return "Image files|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff|All files|*.*";
    }

    public static string GetSaveDialogFilter()
    {
      return "JPEG (*.jpg)|*.jpg|PNG (*.png)|*.png|BMP (*.bmp)|*.bmp|TIFF (*.tif)|*.tif";
    }
  }
}
