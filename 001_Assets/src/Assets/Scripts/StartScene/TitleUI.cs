using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.SavedGame;
using Firebase ;
using Firebase.Analytics;

namespace StartScene
{
	public class TitleUI : MonoBehaviour
	{
		#region member variables

		[SerializeField]
		private Image m_backImageLand = null ;


		[SerializeField]
		private Image m_backImagePort = null ;


		[SerializeField]
		private string m_sceneName = null ;

		[SerializeField]
		private int m_serviceCode = 12000 ;


		[SerializeField]
		private bool m_isSandBoxMode = true ;
		
		[SerializeField]
		private Text m_debugText = null ;

		[SerializeField]
		private GameObject m_loading = null ;
		
		[SerializeField]
		private Image m_titleTextImage = null ;
		[SerializeField]
		private Sprite m_koTitleTextImage = null ;
		[SerializeField]
		private Sprite m_enTitleTextImage = null ;

		// The UI that gets control when back key is pressed.

		[SerializeField]
		private ExitInfoUI m_exitInfoUI = null ;


		[SerializeField]
		private MultiLang.Desc[] m_multiLangDescs = null ;

		#endregion
		
		#region `MonoBehaviour` override method
		
		void Awake()
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep ;

			SYVIRIO.Singleton<ThirdParty.GoogleAPIMgr>.Instance.Start() ;
			SYVIRIO.Singleton<GameMgr>.Instance.BUILD_FOR_FENVOVO = m_for_fenvovo;
			// Only one login button shows: Google normally, FenvoVo when m_for_fenvovo is set.
			transform.Find("Buttons/Google").gameObject.SetActive(!m_for_fenvovo);
			transform.Find("Buttons/FenvoVo").gameObject.SetActive(m_for_fenvovo);

			m_exitInfoUI.OnResult = (b)=> {
				if( b )
				{
					Application.Quit() ;
				}
			} ;

			SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.SetDescs( m_multiLangDescs ) ;
			SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.SwitchLanguage( Application.systemLanguage ) ;

			// Each GachaFish takes a different spawner because each pick is removed. This needs at
			// least as many spawners as GachaFish children.
			List<RefFishSpawner> refFishSpawners = new List<RefFishSpawner>();
			foreach ( RefFishSpawner refFishSpawner in SYVIRIO.Singleton<GameMgr>.Instance.RefFishSpawners.Records.Values )
			{
				refFishSpawners.Add( refFishSpawner ) ;
			}

			GachaFish [] gachaFishs = GetComponentsInChildren<GachaFish>() ;
			for( int i = 0 ; i < gachaFishs.Length ; ++i )
			{
				int n = UnityEngine.Random.Range(0, refFishSpawners.Count);
				gachaFishs[i].FishSprite = SYVIRIO.Singleton<GameMgr>.Instance.LoadAdultFishSprite(refFishSpawners[ n ]);
				refFishSpawners.RemoveAt( n ) ;
			}


			switch( Application.systemLanguage )
			{
				case SystemLanguage.Korean:
					m_titleTextImage.sprite = m_koTitleTextImage ;
					break ;
				default:
					m_titleTextImage.sprite = m_enTitleTextImage ;
					break ;
			}


			// Time stays frozen until the intro logo view calls back. m_introDone also keeps the
			// background images hidden until then.
			Time.timeScale = 0.0f;
			m_introDone = false;
			ThirdParty.JCGSSDKMgr.Instance.ServiceCode = m_serviceCode ;
			ThirdParty.JCGSSDKMgr.Instance.IsSandBoxMode = m_isSandBoxMode ;


			FenvoVo.FenvoVoSDKMgr.Instance.Init( m_serviceCode, m_isSandBoxMode, m_for_fenvovo);
			FenvoVo.FenvoVoSDKMgr.Instance.OpenIntroLogoWebView( ()=>{
				Time.timeScale = 1.0f;
				m_introDone = true;
			});

			// An auth failure reloads the start scene.
			FenvoVo.FenvoVoSDKMgr.Instance.OnAuthFailure = ()=>{
				Application.LoadLevel("start");
			} ;
			


		}
		
		// Update is called once per frame
		void Update ()
		{
			// The layout counts as portrait when height exceeds width. The matching background
			// appears only after the intro.
			if( Screen.width < Screen.height )
			{
				m_backImagePort.gameObject.SetActive( m_introDone );
				m_backImageLand.gameObject.SetActive( false );
			}
			else
			{
				m_backImagePort.gameObject.SetActive( false );
				m_backImageLand.gameObject.SetActive( m_introDone );
			}


			if(Input.GetKeyUp(KeyCode.Escape))
			{
				// Escape runs the most recently added back handler. With none, the exit prompt
				// opens, and confirming it quits.
				if( SYVIRIO.Singleton<GameMgr>.Instance.BackSpaceFunctors.Count == 0 )
				{
					m_exitInfoUI.gameObject.SetActive( true ) ;
				}
				else
				{
					SYVIRIO.Singleton<GameMgr>.Instance.BackSpaceFunctors[ SYVIRIO.Singleton<GameMgr>.Instance.BackSpaceFunctors.Count - 1 ]() ;
				}
			}
		}


		#endregion


		#region callback methods

		/// <summary>
		/// Raises the click play as guest event.
		/// </summary>
		public void OnClickPlayAsGuest()
		{
			m_loading.SetActive( true ) ;

			m_debugText.text = SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.GetString( 88 ) ;	// 로컬저장에서 로딩중 입니다.

			SYVIRIO.Singleton<GameMgr>.Instance.IsGuestMode = true ;
			// Guest mode reads the save from PlayerPrefs under the key myfish.txt.
			SYVIRIO.Singleton<GameMgr>.Instance.LoadedHome = SYVIRIO.SaveLoad.LoadWithJsonFormatterFromPlayerPrefs<Home>( "myfish.txt" );

			Application.LoadLevel( m_sceneName ) ;

			FirebaseAnalytics.LogEvent(
				FirebaseAnalytics.EventSelectContent,
				new Parameter(
				FirebaseAnalytics.ParameterItemName,
				"Login:guest"
				)
				);
		}
		
		
		/// <summary>
		/// Raises the click play as google event.
		/// </summary>
		public void OnClickPlayAsGoogle()
		{
			m_loading.SetActive( true ) ;
			m_debugText.text = SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.GetString( 64 ) ;	// 구글 로그인 중 입니다.

			SYVIRIO.Singleton<ThirdParty.GoogleAPIMgr>.Instance.TryToLogin( (b, googleUid, name)=>{
				m_debugText.text = "Login:" + b ;

				// 구글 로그인이 성공 했다.
				if( b )
				{
					SYVIRIO.Singleton<GameMgr>.Instance.IsGuestMode = false ;
					// The local guest save is deleted right after login succeeds, before any cloud
					// data is found, so it is gone even if later steps stop.
					SYVIRIO.SaveLoad.DeleteFromPlayerPrefs( "myfish.txt" ) ;

					// 우선 링크 하고...
					StartCoroutine(ThirdParty.JCGSSDKMgr.Instance.CoLinkSNS(ThirdParty.SNSType.GooglePlayService, SYVIRIO.Singleton<ThirdParty.GoogleAPIMgr>.Instance.GetIdToken, (returnValue)=>{
						// Any nonzero result from CoLinkSNS stops the flow and hides the loader.
						if( returnValue != 0 ){
							m_loading.SetActive( false ) ;	// 로딩 끝나면 로딩 이미지 감추고...
							return ;
						}
						
						m_debugText.text = SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.GetString( 57 ) ;	// 저장 데이터 확인 중 입니다.
						
						// 현재 저장된 데이터가 있나 체크...
						StartCoroutine(ThirdParty.JCGSSDKMgr.Instance.CoHasGameDataForFenvoVo( (has) => {
							
							// 구글 API 를 이용한 게임데이터 저장은 has 값이 -2 를 반환하도록 해둔다.
							if( has == -2 ){
								// 구글 API 로 클라우드에 저장된 파일을 읽어옴.
								SYVIRIO.Singleton<ThirdParty.GoogleAPIMgr>.Instance.OpenSavedGame("myfish.txt", (status, savedGame)=>{
									// Reads the Google cloud save stored under the same name as
									// the local key.
									SYVIRIO.Singleton<ThirdParty.GoogleAPIMgr>.Instance.LoadGameData(savedGame, (s, data)=>{
										
										m_debugText.text = SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.GetString( 47 ) ;	// 데이터를 불러오고 있습니다.
										
										if( s == SavedGameRequestStatus.Success ){
											// Cloud data is parsed as UTF-8 JSON of Home.
											SYVIRIO.Singleton<GameMgr>.Instance.LoadedHome = Newtonsoft.Json.JsonConvert.DeserializeObject<Home>( System.Text.Encoding.UTF8.GetString( data ) );
											Application.LoadLevel( m_sceneName );
										}else{
											m_loading.SetActive( false ) ;	// 로딩 끝나면 로딩 이미지 감추고...
										}
									});
								});
							
							}else if( has == 0 ){
								// 서버 API 를 이용하여 클라우드에 저장된 파일 로드
								StartCoroutine(ThirdParty.JCGSSDKMgr.Instance.CoLoadGameDataForFenvoVo( (status, data) => {
									
									m_debugText.text = SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.GetString( 47 ) ;	// 데이터를 불러오고 있습니다.
									
									if( status == 0 ){	// 서버로부터 데이터를 받아왔다.
										// 이전 것은 json 으로 저장 하고, 새로운 것은 zip 하여 저장하기로
										// 했으므로, 아래 코드는 이전 것을 지원하기 위한 것이다. 어짜피 실행될 코드가 아닐 것.
										if( data[0] != (byte)'{' ){
											// Data that does not start with '{' is treated as
											// LZMA-compressed and decompressed before parsing.
											// Plain JSON is parsed as is.
											data = SevenZip.Compression.LZMA.SevenZipHelper.Decompress( data );
										}
										SYVIRIO.Singleton<GameMgr>.Instance.LoadedHome = Newtonsoft.Json.JsonConvert.DeserializeObject<Home>( System.Text.Encoding.UTF8.GetString( data ) );
										Application.LoadLevel( m_sceneName );
									}
									else
									{
										m_loading.SetActive( false ) ;	// 로딩 끝나면 로딩 이미지 감추고...
									}
								}));	
							}
							else
							{
								// Any has value other than -2 or 0 ends here without starting a
								// new game, unlike the FenvoVo flow.
								m_loading.SetActive( false ) ;	// 로딩 끝나면 로딩 이미지 감추고...
							}
						}));
					}));
				}
				else
				{
					m_loading.SetActive( false ) ;	// 로딩 끝나면 로딩 이미지 감추고...
				}
			}) ;

			// Logged as soon as the button is clicked, before login finishes, so it counts
			// attempts rather than successes.
			FirebaseAnalytics.LogEvent(
				FirebaseAnalytics.EventSelectContent,
				new Parameter(
				FirebaseAnalytics.ParameterItemName,
				"Login:google"));


			

		}
		
		/// <summary>
		/// Raises the click play as fenvovo event.
		/// </summary>
		public void OnClickPlayAsFenvoVo()
		{
			m_loading.SetActive( true ) ;
			m_debugText.text = SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.GetString( 64 ) ;	// 구글 로그인 중 입니다.
		
			// The token from this callback is passed directly to CoLinkSNS.
			FenvoVo.FenvoVoSDKMgr.Instance.OpenLoginWebView( (b, token) => {
				m_debugText.text = "Login:" + b ;
				
				if( b )
				{
					SYVIRIO.Singleton<GameMgr>.Instance.IsGuestMode = false ;
					// The local guest save is deleted before the cloud check, as in the Google
					// flow.
					SYVIRIO.SaveLoad.DeleteFromPlayerPrefs( "myfish.txt" ) ;
					
					// 우선 링크 하고...
					StartCoroutine(ThirdParty.JCGSSDKMgr.Instance.CoLinkSNS(ThirdParty.SNSType.FenvoVo, token, (returnValue)=>{
						if( returnValue != 0 ){
							m_loading.SetActive( false ) ;	// 로딩 끝나면 로딩 이미지 감추고...
							return ;
						}
						
						m_debugText.text = SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.GetString( 57 ) ;	// 저장 데이터 확인 중 입니다.
						
						// 현재 저장된 데이터가 있나 체크...
						StartCoroutine(ThirdParty.JCGSSDKMgr.Instance.CoHasGameDataForFenvoVo( (has) => {
							// 서버 API 를 이용하여 클라우드에 저장된 파일 로드
							if( has == 0 ){
								// A has value of 0 loads server data. Any other value starts a new
								// game without setting LoadedHome here.
								StartCoroutine(ThirdParty.JCGSSDKMgr.Instance.CoLoadGameDataForFenvoVo( (status, data) => {
									
									m_debugText.text = SYVIRIO.Singleton<GameMgr>.Instance.MultiLang.GetString( 47 ) ;	// 데이터를 불러오고 있습니다.
									
									if( status == 0 ){	// 서버로부터 데이터를 받아왔다.
										// 이전 것은 json 으로 저장 하고, 새로운 것은 zip 하여 저장하기로
										// 했으므로, 아래 코드는 이전 것을 지원하기 위한 것이다. 어짜피 실행될 코드가 아닐 것.
										if( data[0] != (byte)'{' ){
											data = SevenZip.Compression.LZMA.SevenZipHelper.Decompress( data );
										}
										SYVIRIO.Singleton<GameMgr>.Instance.LoadedHome = Newtonsoft.Json.JsonConvert.DeserializeObject<Home>( System.Text.Encoding.UTF8.GetString( data ) );
										Application.LoadLevel( m_sceneName );
									}
									else
									{
										m_loading.SetActive( false ) ;	// 로딩 끝나면 로딩 이미지 감추고...
									}
								}));	
							}
							else // 신규 게임 시작
							{
								Application.LoadLevel( m_sceneName );
							}
						}));
					}));
				}
				else
				{
					m_loading.SetActive( false ) ;	// 로딩 끝나면 로딩 이미지 감추고...
				}
			}) ;
		}

		#endregion
		/// <summary>
		/// Starts true, and Awake sets it to false until the intro view finishes.
		/// </summary>
		bool m_introDone = true ;
		/// <summary>
		/// Public, so it is set in the inspector. It selects the FenvoVo login flow over Google.
		/// </summary>
		public bool m_for_fenvovo = false;
	}
}
