/*
 * Stores the best score, money and daily-claim stamp as a BinaryFormatter file named Bybin.txt,
 * under Application.dataPath/Resources off Android and under Application.persistentDataPath on
 * Android. Start loads it into UIManager. SaveGame builds a Save from UIManager's current values
 * and overwrites the file. SaveBinder limits deserialization to the Save type, and LoadByBin and
 * SaveGame swallow their errors, so a missing or unreadable file leaves UIManager's values as they
 * were.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;


public class LoadGame:MonoBehaviour
{
    public static LoadGame _instance;
    public UIManager um;
    public GameManager gm;
    void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        // Loads first so the hp text and money display that follow reflect saved values; Money(0)
        // passes a zero change.
        LoadGame1(true);
        um.hptxtUpdate();
        um.Money(0);
    }

    /// <summary>
    /// Fills a Save with the current best score and money. If Bybin.txt exists under the save
    /// folder, the old file is read first so its time survives when time is 0; a file that can't
    /// be read is replaced.
    /// </summary>
    Save CreateSaveGo(int time)
    {
        
        string path;
        Save save = new Save();
        
        if (Application.platform != RuntimePlatform.Android)
        {
            path = Application.dataPath + "/Resources";
        }
        else
        {
            path = Application.persistentDataPath;
        }
       
        if (Directory.Exists(path))
        {
            var files = new DirectoryInfo(path).GetFiles("*", SearchOption.AllDirectories);
            foreach (var file in files)
            {
                if (file.Name == "Bybin.txt")
                {
                    BinaryFormatter bf1 = new BinaryFormatter();
                    bf1.Binder = new SaveBinder();
                    FileStream file1;
                    if (Application.platform != RuntimePlatform.Android)
                    {
                        file1 = File.Open(Application.dataPath +  "/Resources/Bybin.txt", FileMode.Open);
                    }
                    else
                    {
                        file1 = File.Open(Application.persistentDataPath + "/Bybin.txt", FileMode.Open);
                    }
                    try
                    {
                        using (file1)
                        {
                            // If deserialization fails, save stays the new Save made above, with
                            // time 0 unless it is stamped below.
                            save = (Save)bf1.Deserialize(file1);
                        }
                    }
                    catch (SerializationException)
                    {
                    }
                    save.integral_max = um.integral_max;
                    save.money = um.money;
                    // A nonzero time (Qiandao passes 1) stamps today's yyyyMMdd from NetworkTime
                    // into both UIManager and the save; otherwise the stored time is kept.
                    if(time != 0) {
                        
                        um.time = save.time = Int32.Parse(NetworkTime._instance.monthAndDay);}
                    return save;
                }

            }
        }
        save.integral_max = um.integral_max;
        save.money = um.money;
        if(time != 0) {
            um.time = save.time = Int32.Parse(NetworkTime._instance.monthAndDay);}
        return save;
    }



    //保存存档
    public void SaveGame(int id = 0)
    {
        // Every exception is swallowed. CreateSaveGo runs before File.Create, so a failure while
        // building the Save, such as Int32.Parse on an empty monthAndDay, leaves the existing file
        // untouched.
        try
        {
            SaveByBin(id);
        }
        catch
        {
        }
    }

    //加载存档
    public void LoadGame1(bool id)
    {
        // With no save file, nothing is loaded and UIManager keeps its current values.
        if (Application.platform != RuntimePlatform.Android)
        {
            if (File.Exists(Application.dataPath +  "/Resources/Bybin.txt"))
            {
                LoadByBin(id);
                return;
            }
        }
        else
        {
            if (File.Exists(Application.persistentDataPath + "/Bybin.txt"))
            {
                LoadByBin(id);
                return;
            }
        }
        
    }

    //读取存档中的金币
    public int LoadMoney()
    {
        // Expects the save file to exist; File.Open and Deserialize errors reach the caller.
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveBinder();
        FileStream file;
        if (Application.platform != RuntimePlatform.Android)
        {
            file = File.Open(Application.dataPath +  "/Resources/Bybin.txt", FileMode.Open);
        }
        else
        {
            file = File.Open(Application.persistentDataPath + "/Bybin.txt", FileMode.Open);
        }
        using (file)
        {
            Save save = (Save)bf.Deserialize(file);
            return save.money;
        }
    }

    void SetGame(Save save,bool id)
    {
       
        // Copies every saved field into UIManager before calling um.Star().
        um.integral_max = save.integral_max;
        um.money = save.money;
        um.time = save.time;
        um.Star();
       
    }

    //通过序列化存储数据
    void SaveByBin(int id)
    {
        
        Save save = CreateSaveGo(id);
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file;

        if (Application.platform != RuntimePlatform.Android)
        {
            // File.Create truncates any existing file, so the save is always written whole.
            file = File.Create(Application.dataPath +  "/Resources/Bybin.txt");
        }
        else
        {
            file = File.Create(Application.persistentDataPath + "/Bybin.txt");
        }
        bf.Serialize(file, save);
        file.Close();
    }

    //通过序列化读取数据
    //加载数据
    void LoadByBin(bool id)
    {
        
        BinaryFormatter bf1 = new BinaryFormatter();
        bf1.Binder = new SaveBinder();
        FileStream file1;
        if (Application.platform != RuntimePlatform.Android)
        {
            file1 = File.Open(Application.dataPath +  "/Resources/Bybin.txt", FileMode.Open);
        }
        else
        {
            file1 = File.Open(Application.persistentDataPath + "/Bybin.txt", FileMode.Open);
        }
        // A save that can't be read is taken as none, and errors in SetGame are swallowed; the file
        // is closed either way.
        try
        {
            using (file1)
            {
                Save save = (Save)bf1.Deserialize(file1);
                SetGame(save,id);
            }
        }
        catch
        {
        }
    }
}

//只允许反序列化存档类型
class SaveBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        // Only the full type name is compared; the assembly name is ignored. Any other type throws
        // SerializationException, which LoadByBin and CreateSaveGo catch.
        if (typeName == typeof(Save).FullName)
        {
            return typeof(Save);
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}
