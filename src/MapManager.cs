/*
 * Stacks three copies of the current map kind's ScrollMap prefab at -15.3, 0 and 15.3 on the y
 * axis. It links them in a ring so that a piece scrolled off the bottom moves above the top piece.
 * ChangeScrollMap marks all three pieces to switch sprites when they next wrap, and SetGate hands
 * the gate sprite to MapScrollMove.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager : MonoBehaviour
{
    public Sprite[] mapGates;
    public Sprite[] mapImages;
    public ScrollMap[] maps;
    private List<ScrollMap> scrollMaps;
    Vector3 startPosition;
    public MapScrollMove gateMove;

    void Awake()
    {
        scrollMaps = new List<ScrollMap>();
    }

    void Start()
    {
        startPosition.Set(0, 15.3f, 0);
        CreateScrollMap();
    }

    void CreateScrollMap()
    {
        for (int i = 0; i < 3; i++)
        {
            scrollMaps.Add(Instantiate(maps[SingletonObj<InGameData>.instence.mapKind], transform));
            scrollMaps[i].SetPosition(this, startPosition, i - 1);
        }
        for (int i = 0; i < scrollMaps.Count; i++)
        {
            // Piece 1's front is piece 0, piece 2's front is piece 1, and piece 0's front is piece
            // 2, which is the top one.
            scrollMaps[(i + 1) % 3].SetFront(scrollMaps[i].transform);
        }
    }

    public void ChangeScrollMap()
    {
        for (int i = 0; i < 3; i++)
        {
            scrollMaps[i].SetChange(true, SingletonObj<InGameData>.instence.mapKind);
        }

        SingletonObj<CameraEffect>.instence.RandCameraEffect();
    }

    public void SetGate()
    {
        gateMove.SetGate(mapGates[SingletonObj<InGameData>.instence.mapKind]);
    }
}
