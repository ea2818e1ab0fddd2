/*
 * Debug shortcut: each F1 press adds 10 levels, 150000 gold and 99 of each of the first five
 * materials. It then saves user and goods data and refreshes the WorldManager level and gold text.
 */
using UnityEngine;

public class SpeedGoods : MonoBehaviour {
	
	void Start () {
		
	}

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            SingletonObj<UserData>.instence.userInfo.lv += 10;
            SingletonObj<UserData>.instence.myGoods.gold += 150000;

            for (int i = 0; i < 5; i++)
            {
                SingletonObj<UserData>.instence.myGoods.materials[i] += 99;
            }

            SingletonObj<UserData>.instence.SaveData(SaveType.User);
            SingletonObj<UserData>.instence.SaveData(SaveType.Goods);

            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();
        }
    }


}
