/*
 * Holds the player's item records, keyed by string in replies and by int in UserItems. The use and
 * collect replies also list the goods that were added.
 */
using System.Collections.Generic;

public class UserItemsVO : BaseVO
{
    public Dictionary<string, UserItem> userItems;
}

public class ItemUsedResponseVO : UserItemsVO // 使用道具返回值
{
    public List<CommonGoodsVO> added;
}

public class ItemCollectedResponseVO : BaseVO // 获取 stuff
{
    public List<CommonGoodsVO> added;
}

public class UserItem
{
    public int itemId;
    public int itemCount;
}

public class UserItems // 玩家拥有的道具的完整信息
{
    public Dictionary<int, UserItem> items;
}
