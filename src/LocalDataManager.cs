using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;  

/// <summary>
/// Класс обработки и взаимодействия с локальными данными из кэша и файлов внутри приложения 
/// </summary>
public class LocalDataManager : MonoBehaviour {


    #region Variables

    public string UVDataJsonFilePath; //Путь к файлу где лежат данные для UV кубика

    public Dictionary<string, Rect> tilesUVdata = new Dictionary<string, Rect>(); //Словарь с данными по кубику

    #endregion


    #region Non-Public methods

    //Чтение локальных файлов
    void Start ()
    {
        // Keeps the parsed UV table alive across scene loads.
        DontDestroyOnLoad(gameObject); //Не уничтожать при переходе на новую сцену
        ParseTilesData(); //Парсим данные о кубиках 

    }

    /// <summary>
    /// Returns the first active LocalDataManager found, or null if there is none.
    /// </summary>
    public static LocalDataManager GetLocalDataManager()
    {
        return FindObjectOfType<LocalDataManager>();
    }


    /// <summary>
    /// Runs from Start, so tilesUVdata is still empty for code that reads it earlier, such as
    /// another Awake.
    /// </summary>
    void ParseTilesData()
    {
        

        // The path is relative to Resources and has no extension. A wrong path gives null, and the
        // next line throws.
        var data = Resources.Load(UVDataJsonFilePath) as TextAsset;

        string replacedData = data.text;

        

        JSONNode parsedData = JSON.Parse(replacedData);

        for (int i = 0; i < parsedData["data"].Count; i++)
        {
            Rect tileUvData;
            tileUvData = new Rect();
            
            tileUvData.x = parsedData["data"][i]["posX"].AsFloat;
            tileUvData.y = parsedData["data"][i]["posY"].AsFloat;
            tileUvData.width = parsedData["data"][i]["width"].AsFloat;
            tileUvData.height = parsedData["data"][i]["height"].AsFloat;

            // Add throws on a duplicate tile name, which stops the parse and keeps only the
            // entries before it.
            tilesUVdata.Add(parsedData["data"][i]["name"], tileUvData);
        }
        
        

    }
    // Update is called once per frame


    void Update ()
    {
	
    }

    #endregion

}
