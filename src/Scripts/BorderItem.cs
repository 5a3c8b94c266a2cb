/*
 * Describes one pending object to place on a GroundTile and creates it on demand from the object
 * pool. Each subclass stores its constructor arguments; Create marks the tile as holding a border
 * item, takes the prefab from the pool at the tile's position, sets the item's directionToPlayer
 * and parents a boots prefab under it. The created object is kept so GroundController can later
 * detach its child and destroy it.
 */
using UnityEngine;

public abstract class BorderItem
{
    protected GroundTile _tile;
    protected Vector3 _offset;
    protected GameObject _prefab;
    protected GameObject _item;

    public Vector3 TilePosition => _tile.transform.position;
    public GroundTile Tile => _tile;
    /// <summary>
    /// First child of the created object; usable only after Create has run.
    /// </summary>
    public Transform ItemChildTransform => _item.transform.GetChild(0);
    public GameObject Item => _item;

    public abstract GameObject Create();
}

public class BorderCreationParameter : BorderItem
{
    private Vector3 _direction;

    public BorderCreationParameter(GroundTile tile, Vector3 direction, GameObject prefab, Vector3 offset)
    {
        _tile = tile;
        _direction = direction;
        _prefab = prefab;
        _offset = offset;
    }

    public override GameObject Create()
    {
        _tile.IsBorderItemCreated = true;

        var border = ObjectPool.Instance.GetGameObject(this._prefab, TilePosition, Quaternion.identity);
        _item = border;
        border.GetComponent<ItemBase>().directionToPlayer = _direction;

        ObjectPool.Instance.GetGameObject(ResourcePaths.BootsPrefab, border.transform);

        return border;
    }
}

public class ColumnCreationParameter : BorderItem
{
    private float _angle;

    public ColumnCreationParameter(GroundTile tile, float angle, GameObject prefab, Vector3 offset)
    {
        _tile = tile;
        _angle = angle;
        _prefab = prefab;
        _offset = offset;
    }

    public override GameObject Create()
    {
        _tile.IsBorderItemCreated = true;
        // Columns are turned about the Y axis by the given angle and carry no direction toward the
        // player.
        var column = ObjectPool.Instance.GetGameObject(this._prefab, TilePosition, Quaternion.Euler(0, _angle, 0));
        _item = column;
        column.GetComponent<ItemBase>().directionToPlayer = Vector3.zero;

        ObjectPool.Instance.GetGameObject(ResourcePaths.BootsPrefab, column.transform);

        return column;
    }
}
