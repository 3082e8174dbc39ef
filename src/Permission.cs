/*
 * Shares the game or a score after checking the write-storage permission through the
 * NativeActivity plugin, with a native dialog that offers to grant it or share anyway. The
 * plugin's permission events come back to this component: granted and denied-forever both share,
 * and denied-once reopens the dialog. Share posts either a plain invite or a localized score
 * message with the best score put in.
 */
using UnityEngine;
using System;
using TheNextFlow.UnityPlugins;

public class Permission : MonoBehaviour
{
    public static Permission Instance;
    // Use this for initialization
    void Awake()
    {
        if(Instance == null)
        {
            // Only the first Permission to wake becomes Instance.
            Instance = this;
        }
    }

    void Start ()
    {
        // Subscribed in Start and removed in OnDestroy, so a scene reloaded after a run does not
        // share once more for each earlier instance.
        NativeActivity.OnPermissionGranted += OnPermissionGranted;
        NativeActivity.OnPermissionDeniedOnce += OnPermissionDeniedOnce;
        NativeActivity.OnPermissionDeniedForever += OnPermissionDeniedForever;
	}

    void OnDestroy ()
    {
        NativeActivity.OnPermissionGranted -= OnPermissionGranted;
        NativeActivity.OnPermissionDeniedOnce -= OnPermissionDeniedOnce;
        NativeActivity.OnPermissionDeniedForever -= OnPermissionDeniedForever;
    }
  
	
    public void OpenPermissionPopup()
    {


        // Without the permission, the dialog's accept button asks for it and the other button
        // shares at once.
        if (!NativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            MobileNativePopups.OpenAlertDialog(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.access_permission)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.needs_read_write)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.accept)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.share_anyway)), () =>
            {
                AskWritePermission();
            }, () =>
            {
                Share();
            });
        }
        else
        {
            Share();
        }
    }
	
	public void AskWritePermission(){
		if (!NativeActivity.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE)){
			// The answer arrives later through the plugin events subscribed in Start, not as a
			// return value.
			NativeActivity.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE);
		}
        else
        {
            Share();
        }

	}
	
	
	private void OnPermissionGranted(string permission)
	{
		Share();
	}

	private void OnPermissionDeniedOnce(string permission)
	{
        // A single denial loops back to the dialog, where the user can accept again or share
        // anyway.
        OpenPermissionPopup();
	}

	private void OnPermissionDeniedForever(string permission)
	{
		// A permanent denial still shares, without the permission.
		Share();
	}

    public string Replace100(string str, int index, int length, string replace)
    {
        return str.Remove(index, Mathf.Min(length, str.Length - index))
                .Insert(index, replace);
    }
	
	public void Share(){
		// A high score below 1 sends the invite text; otherwise the best score, as text, goes into
		// the message.
		if (Stat.GetHighScore() < 1){
			SocialService.Instance.Share(Localize.Instance.GetTextValue(Localize.GetMemberName (()=>Messages.shared_title)), Localize.Instance.GetTextValue(Localize.GetMemberName(()=>Messages.download_this_amazing_game)));
		}
		else{
			string message = Localize.Instance.GetTextValue(Localize.GetMemberName (()=>Messages.just_managed_a_score));
			// The localized message must contain "100"; its first occurrence is replaced by the
			// best score.
			message = Replace100(message, message.IndexOf ("100"), 3, Stat.GetBestScore ());
			SocialService.Instance.Share (Localize.Instance.GetTextValue(Localize.GetMemberName (()=>Messages.shared_title)), message);
		}
	}
}
