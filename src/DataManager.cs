/*
 * Loads the knife, task and boss containers held in dataClasses when the component starts, and
 * saves the same three when the application quits.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public DataClasses dataClasses;
    private EventMaster eventMaster;


    void OnEnable()
    {
        eventMaster = GameObject.FindGameObjectWithTag(GlobalStringsContainer.GAMECONTROLLER).GetComponent<EventMaster>();
    }

    private void OnDisable()
    {

    }
    
    private void Start()
    {
        LoadData();
    }
    public void LoadData()
    {
        dataClasses.knifeContainer.LoadData();
        dataClasses.taskContainer.LoadData();
        dataClasses.bossContainer.LoadData();
        
    }
    
    public void SaveData()
    {
        dataClasses.knifeContainer.SaveData();
        dataClasses.taskContainer.SaveData();
        dataClasses.bossContainer.SaveData();
    }

    /// <summary>
    /// Unity calls this on quit, so changes made during play are written back through SaveData
    /// before exit.
    /// </summary>
    void OnApplicationQuit()
        {
            SaveData();
        }
    
	
}
