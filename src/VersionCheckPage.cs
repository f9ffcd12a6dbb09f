using UnityEngine;

using ION;
using ION.Rule;
using ION.Task;


/// <summary>
/// Version check page: on a mismatch it offers a download link through an OK/Cancel box.
/// </summary>
public class VersionCheckPage : MonoBehaviour {

    public UILabel textMessage;                      //	작업내용 버젼체크하면 용량 표시됨
    public UILabel textUpdateRate;                      //	작업내용 버젼체크하면 용량 표시됨

	bool m_bStarted;
	// Use this for initialization
	void Start () {
		if( m_bStarted == true ){
			return;
		}

		m_bStarted = true;
		UIHelper.ClearLabel( textMessage );
		UIHelper.ClearLabel( textUpdateRate );
	}

	// Update is called once per frame
	void Update () {
	}

	public void Step1_SendVersionCheck() {
		// Start is called here because this can be reached before Unity starts the component; the
		// m_bStarted guard keeps the label clearing to one pass.
		Start();

        NGUI_Main.Instance.ShowLoadingImage_Simple();
	}

	public void Recv_VersionCheck( bool bTrue ) {
		if( bTrue == true ) {

			Step2_DownLoadData();
		}
		else{
			// The box's confirm action calls DoDownLoadLink on this object by name, so renaming
			// the method breaks the link.
			MessageBoxMgr.MB_OkCancel( UIHelper.STR( 411000010u ),  gameObject, "DoDownLoadLink" );
		}
	}

	public void DoDownLoadLink() {
		UIOpenHelper.LinkDownLoadPage();
	}

	private void Step2_DownLoadData() {
	}

}
