using System.IO;
using UnityEngine;

public class CreateSaveDataFiles: MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Writes a fresh save holding "0" only on first launch, so an existing save is never
        // overwritten.
        if (!File.Exists(Application.persistentDataPath + "\\SaveData\\progress.txt"))
        {
            if (!Directory.Exists(Application.persistentDataPath + "\\SaveData"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "\\SaveData");
            }
            using (StreamWriter sw = new StreamWriter(Application.persistentDataPath + "\\SaveData" + "\\progress.txt"))
            {
                // The first line holds the area index that MainMenu reads to resume.
                sw.WriteLine("0");
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

}
