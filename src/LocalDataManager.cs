/*
 * Saves and loads each ILocalData type as AES-encrypted JsonUtility JSON. Every type has a main
 * file and a backup file in a "Local" folder, each named by a 16-character MD5 of the type name.
 * Load reads the main file and refreshes the backup when the file parses. If the main file is
 * empty or unparsable it falls back to the backup. If that fails too, it creates a reset T and
 * saves it, flagging _LoadError unless this is a first open. Save and BackUp both go through
 * SaveCheck, which serializes, verifies the encryption round trip and the JSON round trip, and on
 * failure sets _SaveError and broadcasts SaveError unless the player is new.
 */
using EVVANOR;
using NETCore.Encrypt;
using System;
using UnityEngine;

//负责与本地数据交互
public class LocalDataManager
{
    public static bool _SaveError { get; private set; }
    public static bool _LoadError { get; private set; }
    /// <summary>
    /// When set, SaveCheck refuses every Save and BackUp, and no SaveError is raised.
    /// </summary>
    public static bool RefuseSave = false;

    /// <summary>
    /// Shared by Encrypt and Decrypt. Changing either value leaves files written earlier
    /// unreadable.
    /// </summary>
    private const string key_32 = "REPLACE_WITH_32_BYTE_AES_KEY_000";
    private const string iv_16 = "REPLACE_IV_16_00";

    private static void LoadError(string descript)
    {
        _LoadError = true;
        Debug.LogError(descript);//判断角色数据是否问题需分开，保存数据每次调用都会输出log 比较引人注目
        BugReporterManager.BackupSavedatas(descript);
    }

    private static void SaveError(string descript)
    {
        _SaveError = true;
        EventCentre.Broadcast<SaveErrorArgs>(GameEventType.SaveError, new SaveErrorArgs());
        BugReporterManager.BackupSavedatas(descript);
    }
    private static string GetFileLocalPath<T>()
    {
        // The file name depends on the type's Name, so renaming a type orphans its existing save.
        var newFileFolderName = EncryptProvider.Md5(typeof(T).Name, MD5Length.L16);
        string localPath = string.Format("{0}/{1}", "Local", newFileFolderName);
        var dir = localPath.Substring(0, localPath.LastIndexOf('/'));
        FileUtils.CreateRelativePath(dir);
        return localPath;
    }
    private static string GetFileBackupPath<T>()
    {
        var newFileFolderName = EncryptProvider.Md5(typeof(T).Name + "_BackUp", MD5Length.L16);
        string localPath = string.Format("{0}/{1}", "Local", newFileFolderName);
        var dir = localPath.Substring(0, localPath.LastIndexOf('/'));
        FileUtils.CreateRelativePath(dir);
        return localPath;
    }

    /// <summary>
    /// Load
    /// </summary>
    /// <param name="setter"></param>
    /// <returns>isLoadFileSuccess</returns>
    public static bool Load<T>(Action<T> setter) where T : ILocalData, new()
    {
        var className = typeof(T).Name;
        // Stays true unless the reset path below runs.
        var isLoadFileSucess = true; // Defaule
        var filepath = GetFileLocalPath<T>();
        var readedJson = FileUtils.ReadFile(filepath);
        var hasLoadBackup = false;
        T result = default;
        var isFirstOpen = false;
        // An empty main file counts as a first open, but the backup is still tried.
        if (string.IsNullOrEmpty(readedJson) == true)
        {
            hasLoadBackup = true;
            isFirstOpen = true;
        }
        else
        {
            var decrypt = LocalDataManager.Decrypt(readedJson);
            result = JsonUtility.FromJson<T>(decrypt);
            if (result == null)
            {
                Debug.Log($"存档损坏 {filepath} , 原内容{readedJson}, 翻译内容 {decrypt}");
                hasLoadBackup = true;
            }
            else
            {
                // The backup is rewritten from the decrypted text only after the main file parses.
                SaveBackUp<T>(decrypt);
            }
        }
        if (hasLoadBackup)
        {
            result = LoadBackups<T>();
        }
        if (result == null)
        {
            // A first open with no usable backup resets quietly, without flagging _LoadError.
            if (!isFirstOpen)
            {
                LocalDataManager.LoadError($"存档重置,className={className},filePath={filepath},hasLoadBackup?={hasLoadBackup},readedStrE_Size={readedJson.Length}");
            }
            Debug.Log("未能成功读取备份存档,重置 并保存新数据,name=" + className + ", 路径=" + filepath);
            //创建新数据并存储
            result = new T();
            result.OnReset();
            isLoadFileSucess = false;
            // The save's result is not checked. The method returns false because a reset happened.
            LocalDataManager.Save<T>(result);
        }

        setter?.Invoke(result);
        return isLoadFileSucess;
    }

    public static bool Save<T>(T instance)
    {
        string jsonDecrypt = "";
        if (!SaveCheck(instance, out jsonDecrypt))
        {
            return false;
        }
        var jsonEcrypt = Encrypt(jsonDecrypt);
        return FileUtils.WriteFile(GetFileLocalPath<T>(), jsonEcrypt);
    }

    private static bool SaveCheck<T>(T instance, out string jsonDecrypt)
    {
        // Serialized before the RefuseSave check, so the out value is always assigned.
        jsonDecrypt = JsonUtility.ToJson(instance);
        if (RefuseSave)
        {
            Debug.LogError("已禁止写入");
            return false;
        }
        var className = typeof(T).Name;
        var result = false;
        // Re-parses the JSON to confirm it converts back into T.
        T backUpData = JsonUtility.FromJson<T>(jsonDecrypt);

        string logger = "";
        if(instance == null || string.IsNullOrEmpty(jsonDecrypt))
        {
            logger = className + "-存档-空";
        }
        else if (EnDeCheck(jsonDecrypt) == false)
        {
            logger = className + "-存档-json 加密验证失败";
        }
        else  if(backUpData == null)
        {
            logger = className + "-存档-back up type convert error!";
        }
        else
        {
            result = true;
        }

        if(result == false)
        {
            Debug.LogError(logger);
            // Failures for new players are only logged, not raised as SaveError.
            if (Singleton<LocalDataCtrl>.Instance.IsNewGuy() == false)
            {
                string className2 = typeof(T).Name;
                LocalDataManager.SaveError("保存的信息无法通过测试: className="+ className2 + ",jsonDecrypt="+ jsonDecrypt+",log="+logger);
            }
        }
        return result;
    }

    public static bool BackUp<T>(T instance)
    {
        string jsonDecrypt = "";
        if (!SaveCheck(instance, out jsonDecrypt))
        {
            return false;
        }
        // Writes only the backup file, while the main file is left unchanged.
        SaveBackUp<T>(jsonDecrypt);
        return true;
    }

    private static T LoadBackups<T>()
    {
        var readFile = FileUtils.ReadFile(GetFileBackupPath<T>());
        // A missing backup yields empty text, which Decrypt returns unchanged before it is parsed.
        var decrypted = Decrypt(readFile);
        var classInstance = JsonUtility.FromJson<T>(decrypted);
        return classInstance;
    }

    private static bool SaveBackUp<T>(string decrypt)
    {
        var jsonEcrypt = Encrypt(decrypt);
        return FileUtils.WriteFile(GetFileBackupPath<T>(), jsonEcrypt);
    }

    private static string Encrypt(string value)
    {
        // Empty input comes back unchanged. An exception during encryption yields an empty string.
        if (string.IsNullOrEmpty(value))
        {
            Debug.Log("Encrypt can not be empty");
            return value;
        }
        string encrypted = "";
        try
        {
            encrypted = EncryptProvider.AESEncrypt(value, key_32, iv_16);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        return encrypted;
    }

    private static string Decrypt(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            Debug.Log("Decrypt can not be empty");
            return value;
        }
        string decrypt = "";
        try
        {
            decrypt = EncryptProvider.AESDecrypt(value, key_32, iv_16);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        return decrypt;
    }

    private static bool EnDeCheck(string value)
    {
        // Succeeds only if encrypting and then decrypting reproduces the input. It fails, for
        // example, when Encrypt throws: the resulting empty string decrypts to empty, which does
        // not match.
        var backUp = LocalDataManager.Decrypt(LocalDataManager.Encrypt(value));
        return value.Equals(backUp);
    }
}
