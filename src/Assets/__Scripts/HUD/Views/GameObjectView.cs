/*
 * Wraps a skin with no data model so it can be shown and hidden like the other views.
 */
using UnityEngine;

public class GameObjectView : AbstractDataModelView<int>
{
    public GameObjectView(GameObject skin) : base(null, skin)
    {
    }
}
