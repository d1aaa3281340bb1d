/*
 * Holds a fixed table of twelve missions, each with a localized name and description, five marker
 * sprites and a state, read by array index. Missions with id 1, 2 or 3 start Open and the rest
 * start Locked. SetDefaults rebuilds states from values saved through PlayerInfo, opening later
 * missions whose prerequisites are completed and then marking the saved completions. SetComplete
 * and DeleteComplete change a state and save it under the matching scene name in
 * Constants.missionScenes. LastOpened picks the first Open mission.
 */
using UnityEngine;

public class MissionList
{
    public enum MissionState
    {
        Open, Locked, Completed
    }

    /**
     * \brief Статус ачивки
     */
    public class Mission
    {
        /// <summary>
        /// Name and description come from localization keys built from id, e.g. id 4 reads
        /// "mission_name4". Sprites load from Resources under UI/Missions.
        /// </summary>
        public Mission(int id, string pointActive, string pointComplete, string pointLock, string pointReady, string pointCompleteActive)
        {
            this.id = id;

            this.name = Localizator.s("mission_name" + id);
            this.descr = Localizator.s("mission_descr" + id);

            this.pointActive = Resources.Load<Sprite>("UI/Missions/" + pointActive);
            this.pointReady = Resources.Load<Sprite>("UI/Missions/" + pointReady);
            this.pointLock = Resources.Load<Sprite>("UI/Missions/" + pointLock);
            this.pointComplete = Resources.Load<Sprite>("UI/Missions/" + pointComplete);
            this.pointCompleteActive = Resources.Load<Sprite>("UI/Missions/" + pointCompleteActive);

            // 1, 2, 3 миссии всегда открыты
            if(id == 1 || id == 2 || id == 3)
            { 
                state = MissionState.Open;
            }
        }
        public int id;
        public string name;
        public string descr;
        public MissionState state = MissionState.Locked;
        public Sprite pointActive;
        public Sprite pointComplete;
        public Sprite pointLock;
        public Sprite pointReady;
        public Sprite pointCompleteActive;
    }

    /// <summary>
    /// Every accessor and Constants.missionScenes use the array index, not id. The first six
    /// entries share id 1, so they share name and description. They start Open, as do indices 6 and
    /// 7 (ids 2 and 3), while indices 8 to 11 start Locked.
    /// </summary>
    public static Mission[] items = new Mission[] {
        new Mission(1, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(1, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(1, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(1, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(1, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(1, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(2, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(3, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(4, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(5, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(6, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act"),
        new Mission(7, "mission_act", "mission_complete", "mission_lock", "mission_ready", "mission_complete_act")
    };

    /**
     * \brief Получить количество достижений
     */
    public static int GetCount()
    {
        return items.Length;
    }

    /**
     * \brief Получить имя по индексу
     */ 
    public static string GetName(int i)
    {
        return items[i].name;
    }
    /**
     * \brief Получить описание по индексу
     */ 
    public static string GetDescr(int i)
    {
        return items[i].descr;
    }
    /**
     * \brief получить спрайт точки - активной
     */ 
    public static Sprite GetPointActive(int i)
    {
        return items[i].pointActive;
    }

    /**
     * \brief получить спрайт точки - активной готовый к получению награды
     */
    public static Sprite GetPointReady(int i)
    {
        return items[i].pointReady;
    }

    /**
     * \brief получить спрайт точки - недоступной
     */ 
    public static Sprite GetPointLock(int i)
    {
        return items[i].pointLock;
    }

    /**
     * \brief получить спрайт точки - пройденной
     */
    public static Sprite GetPointComplete(int i)
    {
        return items[i].pointComplete;
    }

    /**
     * \brief Получить спрайт пройденной активной
     */
    public static Sprite GetPointCompleteActive(int i)
    {
        return items[i].pointCompleteActive;
    }

    /**
     * \brief получить состояние ачивки по индексу
     */
    public static MissionState GetState(int i) {
        return items[i].state;
    }

    /// <summary>
    /// Compares level with every scene name and completes each index that matches. A name that
    /// matches none changes nothing.
    /// </summary>
    public static void SetComplete(string level)
    {
        for(var i=0;i<Constants.missionScenes.Length;i++)
        {
            if(Constants.missionScenes[i].Equals(level))
            {
                SetComplete(i);
            }
        }
    }

    /**
     * \brief Установить ачивку как завершенную
     */ 
    public static void SetComplete(int level)
    {
        // Stores 1.0 under the scene name, the value SetDefaults reads back as completed.
        items[level].state = MissionState.Completed;
        PlayerInfo.Set(Constants.missionScenes[level], 1.0f);
    }

    public static void DeleteComplete(int level)
    {
        // Resets to Open, not Locked, and stores 0.0, so SetDefaults no longer treats it as
        // completed.
        items[level].state = MissionState.Open;
        PlayerInfo.Set(Constants.missionScenes[level], 0.0f);
    }

    /**
     * \brief Установить список дефолтных состояний
     */
    public static void SetDefaults()
    {
        // First pass opens dependants. A saved completion at index 6 or 7 opens 8, at 8 opens 9
        // and 10, and at 9 or 10 opens 11.
        for (int i = 0; i < GetCount(); i++)
        {
            if(i == 6 || i == 7)
            {
                if(PlayerInfo.Get(Constants.missionScenes[i]) == 1.0f)
                {
                    items[8].state = MissionState.Open;
                }
            }
            else if(i == 8)
            {
                if(PlayerInfo.Get(Constants.missionScenes[i]) == 1.0f)
                {
                    items[9].state = MissionState.Open;
                    items[10].state = MissionState.Open;
                }
            }
            else if(i == 9 || i == 10)
            {
                if(PlayerInfo.Get(Constants.missionScenes[i]) == 1.0f)
                {
                    items[11].state = MissionState.Open;
                }
            }
        }

        // Runs after the unlocking so a completed mission ends as Completed even if the first pass
        // just set it Open. For example, saved completions at 8 and 9 leave 8 and 9 Completed and
        // 10 and 11 Open. States are only raised here and never reset to Locked.
        for (int i = 0; i < GetCount(); i++)
        {
            if(PlayerInfo.Get(Constants.missionScenes[i]) == 1.0f)
            {   
                items[i].state = MissionState.Completed;
            }
        }
    }

    /**
     *  \brief Получить последнюю открытую на данный момент миссию
     */
    public static int LastOpened(bool tutor = false) {
        // Falls back to index 6 when no Open mission is found. Tutor mode scans from index 0.
        // Otherwise the scan starts at 6, e.g. with 6 and 7 completed and 8 Open it returns 8.
        int last = 6;
        if(tutor)
        {
            for (int i = 0; i < GetCount(); i++)
            {
                if(items[i].state == MissionState.Open)
                {
                    last = i;
                    break;
                }   
            }
        } else {
			for (int i = 6; i< GetCount(); i++)
			{
				if(items[i].state == MissionState.Open)
				{
					last = i;
					break;
				}
			}
        }
        return last;
    }
}
