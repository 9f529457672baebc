/*
 * Sets the names of the saved settings in the static constructor, so they are in place before the
 * window class is first used.
 */
using System.Resources;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.PresetEditor;
using AlnoZa.VideoUtils;

#nullable enable

namespace FreeVideoToApp
{
	public sealed partial class Main : DvsMain
	{
		//Settings
		static Main()
		{
			// Only this name is built from Controller.UI_EN plus a "UI/" segment; the other three
			// are bare names.
			iTunesPlaylistEnabled_PN = Controller.UI_EN + "UI/iTunesPlaylistEnabled";
			LastOutputFolder_PN      = "LastOutputFolder";
			LastPresetIndex_PN       = "LastPresetIndex";
			LastCategoryIndex_PN    = "LastCategoryIndex";
		}
	}
}
