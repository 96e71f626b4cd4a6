/*
 * Converts a world X/Z position into a 2D map point, measured from where this object stood at
 * Start and scaled by mapScale.
 */
using UnityEngine;

[System.Serializable]
public class MapPositionCalc : MonoBehaviour
{
    public float centerX;
    public float centerY;
    public float mapScale;
    private float mapX;
    private float mapY;

    public MapPositionCalc()
    {
        mapScale = 0.01f;
    }

    public new virtual void Start()
    {
        mapX = transform.position.x;
        mapY = transform.position.y;
    }

    public virtual Vector3 calcPos(float posX, float posZ)
    {
        // Subtracting the scaled value flips the axis: with mapScale 0.01, posX 100 lands 1 unit
        // toward negative X from mapX + centerX.
        var mapWorldX = mapX - posX * mapScale + centerX;
        var mapWorldY = mapY - posZ * mapScale + centerY;

        return new Vector3(mapWorldX, mapWorldY, 0);
    }

    public new virtual void Main()
    {
    }
}
