/*
 * Holds the game's saved data objects and sends every save and backup through LocalDataManager.
 * Initialize first marks a new player when the Local folder is missing or holds no files. It then
 * requests each object by type and stores it from the load callback, and last it registers a
 * repeating backup timer. Other code changes these objects directly and then calls the matching
 * Save method. SaveAll and BackUpAll cover the same eight objects.
 */
using VALNORO.Data;
using System.IO;
using UnityEngine;

public class LocalDataCtrl : BaseCtrl<LocalDataCtrl>
{
	public PlayerData _PlayerData { get; private set; }
	public PlayState _PlayState { get; private set; }
	public GameSettings _GameSettings { get; private set; }

	public Sign.SignDataRecord _SignRecord { get; private set; }

	public RedPoint.RedPointData _RedPointData { get; private set; }

	public Achieve.AchieveState _AchieveState { get; private set; }

	public AdPlayDatas _AdPlayDatas { get; private set; }
	public SchoolMaster.SchoolMasterState _SchoolMasterState { get; private set; }

	public DailyDatas _DailyDatas { get; private set; }

	//是否是新手,判断如果Local文件夹为空
	bool _IsNewGuy;
	public bool IsNewGuy()
	{
		return _IsNewGuy;
	}

	private void CheckNewGuy()
	{
		string path = Application.persistentDataPath + "/Local";

		int fileCount = 0;
		if (Directory.Exists(path))
		{
			// Only files directly inside Local are counted, not files in subfolders.
			fileCount = new DirectoryInfo(path).GetFiles()?.Length ?? 0;

		}
		_IsNewGuy = fileCount == 0;
	}

	protected override void Initialize()
	{
		CheckNewGuy();

		LocalDataManager.Load<GameSettings>(data =>
		{
			_GameSettings = data;

		});
		LocalDataManager.Load<PlayerData>(data =>
		{
			_PlayerData = data;
		});
		LocalDataManager.Load<PlayState>(data =>
		{
			_PlayState = data;
		});
		LocalDataManager.Load<Sign.SignDataRecord>(data =>
		{
			_SignRecord = data;
		});

		LocalDataManager.Load<RedPoint.RedPointData>(data =>
		{
			_RedPointData = data;
		});
		LocalDataManager.Load<Achieve.AchieveState>(data =>
		{
			_AchieveState = data;
		});

		LocalDataManager.Load<AdPlayDatas>(data =>
		{
			_AdPlayDatas = data;
		});
		LocalDataManager.Load<DailyDatas>(data =>
		{
			_DailyDatas = data;
		});

		// Registers BackUpAll on a repeating timer named AutoBackup with an interval of 15.
		MonoSingleton<TimerManager>.Instance.AddTimerRepeat("AutoBackup", 15, new TimerManager.TimerManagerHandler(BackUpAll));
	}


	protected override void OnGameStart()
	{

	}

	// 每一段时间备份
	public void BackUpAll()
	{
		LocalDataManager.BackUp(_GameSettings);
		LocalDataManager.BackUp(_PlayerData);
		LocalDataManager.BackUp(_PlayState);
		LocalDataManager.BackUp(_SignRecord);
		LocalDataManager.BackUp(_RedPointData);
		LocalDataManager.BackUp(_AchieveState);
		LocalDataManager.BackUp(_AdPlayDatas);
		LocalDataManager.BackUp(_DailyDatas);
	}

	/// <summary>
	/// Writes all eight objects whether or not they changed; the single-object methods below each
	/// write just one.
	/// </summary>
	public void SaveAll()
	{
		LocalDataManager.Save(_GameSettings);
		LocalDataManager.Save(_PlayerData);
		LocalDataManager.Save(_PlayState);
		LocalDataManager.Save(_SignRecord);
		LocalDataManager.Save(_RedPointData);
		LocalDataManager.Save(_AchieveState);
		LocalDataManager.Save(_AdPlayDatas);
		LocalDataManager.Save(_DailyDatas);
	}

	/// <summary>
	/// Code that changes one object, such as DailyPlane.AddUseTime, calls its matching method here.
	/// </summary>
	public void SavePlayerData()
	{
		LocalDataManager.Save(_PlayerData);
	}
	public void SavePlayState()
	{
		LocalDataManager.Save(_PlayState);
	}

	public void SaveSign()
	{
		LocalDataManager.Save(_SignRecord);
	}

	public void SaveSettings()
	{
		LocalDataManager.Save(_GameSettings);
	}
	public void SaveAchieve()
	{
		LocalDataManager.Save(_AchieveState);
	}

	public void SaveAdPlayDatas()
	{
		LocalDataManager.Save(_AdPlayDatas);
	}

	public void SaveDailyDatas()
	{
		LocalDataManager.Save(_DailyDatas);
	}


}
