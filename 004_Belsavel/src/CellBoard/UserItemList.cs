/*
 * Game context model that exposes its UserItemDictionaryMessage data as UserItems.
 */
using Belsavel.Core;
using Belsavel.CellBoard;

namespace Belsavel.CellBoard
{
    public class UserItemList : GameContextModel<UserItemDictionaryMessage, UserItemList>
    {
        public UserItemList() { }

        public UserItemDictionaryMessage UserItems { 
            get { return Data; } 
        }

    }
}
