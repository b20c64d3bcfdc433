using UnityEngine;
using GooglePlayGames.BasicApi;
using System;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames;

/// <summary>
/// Saves and loads progress through Play Games saved games, using one file named after the
/// signed-in player's id.
/// </summary>
public class CloudManager : MonoBehaviour
{
    private DataManager m_DataManager;
    private OptionPanel m_OptionPanel;

    private bool m_IsSaving;

    void Start()
    {
        m_DataManager = GameManager.instance.m_DataManager;
        m_OptionPanel = MainTitleUIManager.instance.GetOptionPanel();
    }

    public void OnClickSave() //저장
    {
        if (!GPGSManager.instance.SignCheck()) return;

        string fileName = GPGSManager.instance.GetUserId();
        // The flag is read by the shared callbacks to decide between commit and read, so it must
        // be set before the open call.
        m_IsSaving = true;

        // The panel may not be found in Start, so it is looked up again before use.
        if (m_OptionPanel == null)
        {
            Debug.Log("OptionPanel is null");
            m_OptionPanel = MainTitleUIManager.instance.GetOptionPanel();
        }

        m_OptionPanel.WorkingCloud(m_IsSaving);

        // 파일에 접근하려면 OpenWithAlutomaticConflictResolution을 사용합니다.
        // 참고로 하번에 하나의 파일에만 접근할 수 있습니다.
        // 맨 마지막 콜백 함수 "SavedGameOpened"에서 성공적으로 파일을 열었을 때 파일을 사용할 수 있습니다.
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
             // 파일(폴더) 명
             fileName,
             // 캐싱 또는 네크워크 파일 둘 중 하나 캐싱 된 파일 불러올 것이냐 or 네트워크 파일 불러올 것 이냐 결정
             // 속도를 위해 우선 캐싱된 파일(로컬 저장소 파일)을 가져온 후 이후 네트워크 에 접근하여 네트워크 파일을 가져오도록함.
             DataSource.ReadCacheOrNetwork,
             // 클라우드 데이터 충돌 정책 가장 오래 플레이 한 것으로 충돌해결
             ConflictResolutionStrategy.UseLongestPlaytime,
             SavedGameOpened
         );
    }

    public void OnClickLoad()//불러오기
    {
        Debug.Log("OnClickLoad");
        if (!GPGSManager.instance.SignCheck())
        {
            Debug.Log("SingFail");
            return;
        }

        string fileName = GPGSManager.instance.GetUserId();
        m_IsSaving = false;

        if (m_OptionPanel == null)
        {
            Debug.Log("OptionPanel is null");
            m_OptionPanel = MainTitleUIManager.instance.GetOptionPanel();
        }

        Debug.Log(m_OptionPanel);
        m_OptionPanel.WorkingCloud(m_IsSaving);
        Debug.Log("Working");

        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
            // 파일(폴더) 명
            fileName,
            // 캐싱 또는 네크워크 파일 둘 중 하나 캐싱 된 파일 불러올 것이냐 or 네트워크 파일 불러올 것 이냐 결정
            // 속도를 위해 우선 캐싱된 파일(로컬 저장소 파일)을 가져온 후 이후 네트워크 에 접근하여 네트워크 파일을 가져오도록함.
            DataSource.ReadCacheOrNetwork,
            // 클라우드 데이터 충돌 정책 가장 오래 플레이 한 것으로 충돌해결 
            ConflictResolutionStrategy.UseLongestPlaytime,
            SavedGameOpened
        );
    }

    // SavedGameOpened() : 로컬에 저장된 파일(Cache or Network)을 성공적으로 읽어왔을 때 불림
    public void SavedGameOpened(SavedGameRequestStatus _status, ISavedGameMetadata _game)
    {
        Debug.Log("SaveGameOpened");
        //저장된 게임 파일을 성공적으로 불러 왔을 때
        if (_status == SavedGameRequestStatus.Success)
        {
            // 데이터의 저장을 원할 경우에 실행
            Debug.Log("Success");
            // Same as testing m_IsSaving for true.
            if (m_IsSaving.CompareTo(true) == 0)
            {
                Debug.Log("Save");

                byte[] savedata = m_DataManager.StringToByte(m_DataManager.DataToString());

                // An empty metadata update is committed, so description and playtime are not
                // changed by this save.
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
                SavedGameMetadataUpdate update = builder.Build();

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(
                    _game,
                    update,
                    savedata,
                    SavedGameWritten
                    );
            }
            // 데이터의 불러오기를 원할 경우에 실행
            else
            {
                Debug.Log("Load");
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(_game, SavedGameLoaded);
            }
        }
        //저장된 게임 파일을 불러오는 것을 실패 했을 때 
        else
        {
            Debug.Log("fail");
            // The panel is told which direction failed, since open failures are shared by save and
            // load.
            m_OptionPanel.FailedOpenFile(m_IsSaving);
        }
    }

    public void SavedGameWritten(SavedGameRequestStatus _status, ISavedGameMetadata _game)
    {
        Debug.Log("SavedGameWritten");

        if (_status == SavedGameRequestStatus.Success)
        {
            Debug.Log("Success");
            m_OptionPanel.SuccessCloud(m_IsSaving);

        }

        else
        {
            Debug.Log("Fail");
            m_OptionPanel.FailedSaveOrLoad(m_IsSaving);
        }
    }

    /// <summary>
    /// A successful read with zero bytes, such as a file that was never saved, counts as a failure
    /// and leaves current data untouched.
    /// </summary>
    public void SavedGameLoaded(SavedGameRequestStatus _status, byte[] _data)
    {

        Debug.Log("SavedGameLoaded");
        // 읽은 내용이 있을 경우에만 실행
        if (_status == SavedGameRequestStatus.Success
            && _data.Length > 0)
        {
            Debug.Log("Success");
            // The parsed object writes the loaded values; the game's DataManager, which the panels
            // hold too, then reloads them.
            m_DataManager.StringToData(m_DataManager.ByteToString(_data)).AllWriteData();
            m_DataManager.DataAllLoad();

            m_OptionPanel.SuccessCloud(m_IsSaving);
        }
        else
        {
            Debug.Log("Fail");
            m_OptionPanel.FailedSaveOrLoad(m_IsSaving);
        }
    }
}
