using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Konfigurakija nivoa koja se dodeljuje menadzeru u uinspectoru se kreira na svakom novom nivou
/// Broj faza i ljemenata u svakoj fazi konfigurisati 
/// </summary>
[System.Serializable]
public class Phase
{
    public GameObject[] itemsInPhase;
}

public class LevelManagerBase : MonoBehaviour
{
    /// <summary>
    /// Konfiguracija nivoa na osnovu broja faza i elemenata u svakoj fazi
    /// </summary>
    [Header("Level Configuration")]
    [Tooltip("Konfiguracija nivoa na osnovu broja faza i elemenata u svakoj fazi")]
    public Phase[] levelConfig;
    /// <summary>
    /// Broj elemenata faze koje je igrac reasio
    /// </summary>
    private int actionsDoneInPhase = 0;

    /// <summary>
    /// Broj faza koje je igrac reasio
    /// </summary>
    protected int phasesDone = 0;
    private bool levelFinished = false;


    protected UnityEventInt OnActionDone = new UnityEventInt();
    protected UnityEventInt OnPhaseDone = new UnityEventInt();
    protected UnityEvent OnLevelDone = new UnityEvent();

    /// <summary>
    /// Ovde se poziva kad igrac resi element u fazi
    /// Poziva se iz elementa igre ili gde god ima evaluacije koja element pogadja
    /// </summary>
    public void ActionDoneInPhase()
    {
        if (levelFinished)
        {
            return;
        }
        Debug.Log(name + " Action " + actionsDoneInPhase + " done in phase " + phasesDone);
        OnActionDone?.Invoke(actionsDoneInPhase);
        
        actionsDoneInPhase++;
        if (actionsDoneInPhase >= levelConfig[phasesDone].itemsInPhase.Length)
        {
            actionsDoneInPhase=0;
            phasesDone++;
            OnPhaseDone?.Invoke(phasesDone);

            if (phasesDone >= levelConfig.Length)
            {
                OnLevelDone?.Invoke();
                levelFinished = true;
            }
        }
    }

    public void ResetLevel()
    {
        levelFinished = false;
        actionsDoneInPhase = 0;
        phasesDone = 0;
    }
}


[System.Serializable]
public class UnityEventInt : UnityEvent<int>
{
}
