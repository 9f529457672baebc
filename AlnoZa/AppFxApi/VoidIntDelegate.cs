namespace AlnoZa.AppFxApi
{
  public delegate void VoidIntDelegate(int value);
}
