/*
 * Drives one equipment slot in the equip-change dialog for a single item ID. Create looks the ID
 * up in the item and equip tables, stores both records and calls UpdateUI. UpdateUI picks what to
 * show from whether the item is in the inventory: a buy price for items not owned, and the next
 * enchant cost for owned ones. It also stores the current and next enchant records that the buy
 * button and the description use. The buy/enchant and wear handlers change player data, then call
 * Create again or ask the other lobby dialogs to refresh.
 */
using UnityEngine;

public class UI_DLG_EquipChange_SlotInfo : MonoBehaviour {
    /// <summary>
    /// Set in the Inspector or by Create; a value of 0 or less makes Start leave the slot hidden.
    /// </summary>
    public int item_id = 0;
    Data_ITEM itemData = null;
    Data_ITEM_EQUIP itemEquipData = null;
    /// <summary>
    /// Enchant record for the item's current enchant count and for the next count; UpdateUI fills
    /// both and sets them to null when the table has no entry.
    /// </summary>
    Data_ITEM_ENCHANT curEnchantData = null;
    Data_ITEM_ENCHANT nextEnchantData = null;
    public UILabel priceText_control = null;
    public UISlicedSprite priceIcon_control = null;
    public UISlicedSprite itemIcon_control = null;
    public UISlicedSprite lockImg_control = null;
    public UISlicedSprite slotBG_control = null;
    public GameObject useImg_control;
    public GameObject buyButton_control = null;
    public UILabel buyButtonText_control = null;
    public GameObject wearButton_control = null;
    public UILabel itemName_control = null;
    public UILabel itemDesc_control = null;
    public GameObject itemEnchantObj = null;
    public UILabel itemEnchantLv_control = null;
    public GameObject itemLimitLVObj = null;
    public UILabel itemLimitLV_control = null;

    /// <summary>
    /// The slot is hidden first and only Create shows it again, so an ID missing from either table
    /// leaves the slot inactive.
    /// </summary>
    public void Start() {
        gameObject.SetActive( false );
        if ( item_id > 0 ) {
            Create( item_id );
        }
    }

    /// <summary>
    /// Equips an owned item by writing its ID into the character slot that matches its equip type;
    /// an equip type outside the four handled leaves every slot unchanged but still runs the
    /// refreshes.
    /// </summary>
    public void OnChangeEquipPress() {
        // 아이템이 없으면 Retrun
        if ( false == PlayerData.inventory.IsExist( item_id.ToString() ) ) {
            return;
        }

        if ( itemEquipData.equiptype == (int)EQUIP_TYPE.WEAPON ) {
            PlayerData.curCharacter.slot_weapon = item_id;
        } else if ( itemEquipData.equiptype == (int)EQUIP_TYPE.BODY ) {
            PlayerData.curCharacter.slot_body = item_id;
        } else if ( itemEquipData.equiptype == (int)EQUIP_TYPE.RING ) {
            PlayerData.curCharacter.slot_ring = item_id;
        } else if ( itemEquipData.equiptype == (int)EQUIP_TYPE.AMULET ) {
            PlayerData.curCharacter.slot_amulet = item_id;
        }
        // Refresh order: equipped-slot panel, stats, every slot in this dialog (so each wear
        // button and in-use marker is recomputed against the new slot values), then the lobby
        // character model.
        UI_DLG_Equip.instance.UpdateUI_EquipSlot();
        // 스탯 갱신
        UI_DLG_Stat.instance.UpdateUI();
        // 실상쪽에 갱신 요청
        UI_DLG_EquipChange.instance.UpdateUI_AllSlot();

        UI_RobbyCharacter.instance.OnCharacterPartsUpdate();
    }

    /// <summary>
    /// One button with two roles: for an owned item it tries the next enchant level, for an item
    /// not owned it buys it. An owned item with no next enchant record does nothing here; UpdateUI
    /// hides the button in that case.
    /// </summary>
    public void OnBuyButtonPress() {
        if ( PlayerData.inventory.IsExist( item_id.ToString() ) ) {
            // 인첸트 시도
            if ( nextEnchantData != null ) {
                // The enchant is paid in cMoney when its cMoney price is positive, otherwise in
                // gMoney, the same rule UpdateUI uses for the price it shows. Not having enough
                // money offers the matching charge dialog and stops.
                if ( nextEnchantData.price_cMoney > 0 ) {
                    if ( nextEnchantData.price_cMoney > PlayerData.userInfo.cMoney ) {
                        NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YESNO, "IDS_NOT_ENOUGH_CMONEY", false, delegate( bool bRet ) {
                            if ( bRet ) {
                                UI_DLG_Charge_CMoney.Show();
                            }
                        } );
                        return;
                    }
                } else {
                    if ( nextEnchantData.price_gMoney > PlayerData.userInfo.gMoney ) {
                        NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YESNO, "IDS_NOT_ENOUGH_GMONEY", false, delegate( bool bRet ) {
                            if ( bRet ) {
                                UI_DLG_Charge_GMoney.Show();
                            }
                        } );
                        return;
                    }
                }

                // 인첸트 강화 메세지 표시
                StringMerge msg = new StringMerge();
                msg += DataManager.GetString( "IDS_MSG_ENCHANT" );
                msg += "\n";
                msg += "[FF0000]";
                if ( curEnchantData != null ) {
                    msg += getEnchantString( curEnchantData );
                    msg += " => \n";
                }
                msg += getEnchantString( nextEnchantData );
                NGUI_MessagePopup.ShowEnchantItem( msg.text, nextEnchantData, delegate( bool bMsgRet ) {
                    if ( bMsgRet ) {
                        // Money is taken only when EnchantItem reports success, and only after the
                        // success popup is queued; a failure takes nothing. Create then rebuilds
                        // the slot, so the current and next enchant records move up one level.
                        PlayerData.inventory.EnchantItem( item_id, delegate( bool bRet ) {
                            if ( bRet ) {
                                NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YES, "IDS_MSG_ENCHANT_SUCCESS", true );
                                NGUI_MessagePopup.ShowNext();
                                if ( nextEnchantData.price_cMoney > 0 ) {
                                    PlayerData.userInfo.cMoney -= nextEnchantData.price_cMoney;
                                } else {
                                    PlayerData.userInfo.gMoney -= nextEnchantData.price_gMoney;
                                }
                                UI_RobbyMain.instance.UpdateCharcterMoneyInfo();
                                PlayerData.SavePlayerInfo();
                                Create( item_id );
                            } else {
                                NGUI_MessagePopup.ShowByTable( NGUI_MessagePopup.TYPE.MB_YES, "IDS_MSG_ENCHANT_FAILED" );
                                NGUI_MessagePopup.ShowNext();
                            }
                        } );
                    }
                } );

            }
        } else {
            // 아이템 구매 시도
            if ( itemData == null ) {
                return;
            }
            // 가격에 대한 체크를 한다.
            if ( PlayerData.CanBuyItem( itemData ) == false ) {
                return;
            }
            string strMSG = DataManager.GetString( "IDS_ITEMNAME_" + itemData.id.ToString() ) + DataManager.GetString( "IDS_MSG_BUY_ITEM" );
            // 구매창을 띄운다.
            NGUI_MessagePopup.ShowBuyItem( strMSG, itemData, delegate( bool bRet ) {
                if ( bRet ) {
                    PlayerData.inventory.AddItem( item_id.ToString(), 1 );
                    // 실제로 돈을 감소시키고 lastbuy에 추가 시킨다.
                    PlayerData.BuyItem( itemData );
                    UI_RobbyMain.instance.UpdateCharcterMoneyInfo();
                    PlayerData.SavePlayerInfo();
                    // 상점 UI 리로드
                    Create( item_id );
                }
            } );
        }
    }

    /// <summary>
    /// Relies on Create having set itemData and itemEquipData. The description is built last
    /// because getItemDesc reads curEnchantData, which is reset and filled in the owned branch
    /// below.
    /// </summary>
    public void UpdateUI() {
        // Color tag put in front of the item name: grade 2 and grade 3 each get their own color,
        // and any other grade stays white.
        string strGrade = "[FFFFFF]";
        if ( itemData.grade == 2 ) {
            strGrade = "[00FFFF]";
        } else if ( itemData.grade == 3 ) {
            strGrade = "[9F50F0]";
        }

        InvenItem itemInven = PlayerData.inventory.GetItem( item_id.ToString() );

        itemIcon_control.spriteName = "item_" + itemData.id.ToString();
        // Not owned: the enchant badge and wear button are hidden here, and the equip-type
        // branches below only toggle the wear button for owned items.
        if ( itemInven == null ) {
            itemEnchantObj.SetActive( false );
            wearButton_control.SetActive( false );
        }

        // 레벨 부족
        bool isLevelLimit = PlayerData.curCharacter.lv < itemData.limit_lv;
        if ( isLevelLimit == true && itemInven != null ) {
            isLevelLimit = false;
        }
        itemLimitLVObj.SetActive( isLevelLimit );
        if ( isLevelLimit == true ) {
            itemLimitLV_control.text = "LV" + itemData.limit_lv.ToString();
        }

        // 장착 슬롯
        if ( itemEquipData.equiptype == (int)EQUIP_TYPE.WEAPON ) {
            if ( itemInven != null )
                wearButton_control.gameObject.SetActive( item_id != PlayerData.curCharacter.slot_weapon );
            useImg_control.gameObject.SetActive( item_id == PlayerData.curCharacter.slot_weapon );
            if ( item_id == PlayerData.curCharacter.slot_weapon ) {
                slotBG_control.color = Color.white;
            } else {
                slotBG_control.color = Color.gray;
            }

        } else if ( itemEquipData.equiptype == (int)EQUIP_TYPE.BODY ) {
            if ( itemInven != null )
                wearButton_control.gameObject.SetActive( item_id != PlayerData.curCharacter.slot_body );
            useImg_control.gameObject.SetActive( item_id == PlayerData.curCharacter.slot_body );
            if ( item_id == PlayerData.curCharacter.slot_body ) {
                slotBG_control.color = Color.white;
            } else {
                slotBG_control.color = Color.gray;
            }
        } else if ( itemEquipData.equiptype == (int)EQUIP_TYPE.RING ) {
            if ( itemInven != null )
                wearButton_control.gameObject.SetActive( item_id != PlayerData.curCharacter.slot_ring );
            useImg_control.gameObject.SetActive( item_id == PlayerData.curCharacter.slot_ring );
            if ( item_id == PlayerData.curCharacter.slot_ring ) {
                slotBG_control.color = Color.white;
            } else {
                slotBG_control.color = Color.gray;
            }
        } else if ( itemEquipData.equiptype == (int)EQUIP_TYPE.AMULET ) {
            if ( itemInven != null )
                wearButton_control.gameObject.SetActive( item_id != PlayerData.curCharacter.slot_amulet );
            useImg_control.gameObject.SetActive( item_id == PlayerData.curCharacter.slot_amulet );
            if ( item_id == PlayerData.curCharacter.slot_amulet ) {
                slotBG_control.color = Color.white;
            } else {
                slotBG_control.color = Color.gray;
            }
        }

        // 잠금
        lockImg_control.gameObject.SetActive( itemInven == null );

        // 구매가
        if ( itemInven == null ) {
            buyButtonText_control.text = DataManager.GetString( "IDS_BUY" );
            // 인벤에 없음
            if ( itemData.price_gMoney > 0 ) {
                priceIcon_control.spriteName = "gMoney";
                priceText_control.text = string.Format( "{0:#,##0}", itemData.price_gMoney );
            } else if ( itemData.price_cMoney > 0 ) {
                priceIcon_control.spriteName = "cMoney";
                priceText_control.text = string.Format( "{0:#,##0}", itemData.price_cMoney );
            } else if ( itemData.price_sMoney > 0 ) {
                priceIcon_control.spriteName = "sMoney";
                priceText_control.text = string.Format( "{0:#,##0}", itemData.price_sMoney );
            }
        } else {
            // 인벤에 있음
            // 인챈트 비용
            // 인챈트 견적을 내며 ㄴ그 구매가가 명시 되어 있지 않으면 오퍼창이 안나옴
            curEnchantData = null;
            nextEnchantData = null;
            if ( DataManager.TABLE_ITEM_ENCHANT.ContainsKey( itemEquipData.equiptype ) ) {
                if ( DataManager.TABLE_ITEM_ENCHANT[itemEquipData.equiptype].ContainsKey( itemInven.enchantCnt ) ) {
                    curEnchantData = DataManager.TABLE_ITEM_ENCHANT[itemEquipData.equiptype][itemInven.enchantCnt];
                }
                if ( DataManager.TABLE_ITEM_ENCHANT[itemEquipData.equiptype].ContainsKey( itemInven.enchantCnt + 1 ) ) {
                    nextEnchantData = DataManager.TABLE_ITEM_ENCHANT[itemEquipData.equiptype][itemInven.enchantCnt + 1];
                }
            }
            if ( itemInven.enchantCnt > 0 ) {
                itemEnchantObj.SetActive( true );
                itemEnchantLv_control.text = "+" + itemInven.enchantCnt.ToString();
            } else {
                itemEnchantObj.SetActive( false );
            }

            // No next level means the item is at its last enchant, so the price and buy button are
            // hidden; the button text is only replaced by the enchant label when a next level
            // exists.
            if ( nextEnchantData == null ) {
                // 버튼 끗
                priceText_control.gameObject.SetActive( false );
                priceIcon_control.gameObject.SetActive( false );
                buyButton_control.SetActive( false );
            } else {
                // 가격
                buyButtonText_control.text = DataManager.GetString( "IDS_ENCHANT" );
                if ( nextEnchantData.price_cMoney > 0 ) {
                    priceIcon_control.spriteName = "cMoney";
                    priceText_control.text = string.Format( "{0:#,##0}", nextEnchantData.price_cMoney );
                } else {
                    priceIcon_control.spriteName = "gMoney";
                    priceText_control.text = string.Format( "{0:#,##0}", nextEnchantData.price_gMoney );
                }
            }
        }

        // 이름
        itemName_control.text = strGrade + DataManager.GetString( "IDS_ITEMNAME_" + itemData.id.ToString() );
        // 설명
        itemDesc_control.text = getItemDesc();
    }

    /// <summary>
    /// Both the item table and the equip table must hold the ID; otherwise it logs an error and
    /// returns before item_id, itemData or visibility change.
    /// </summary>
    public void Create( int _item_id ) {
        if ( false == DataManager.TABLE_ITEM.ContainsKey( _item_id ) ) {
            Debug.LogError( "UI_DLG_EquipChange_SLOTInfo Create Errro id " + _item_id.ToString() );
            return;
        }
        if ( false == DataManager.TABLE_ITEM_EQUIP.ContainsKey( _item_id ) ) {
            Debug.LogError( "UI_DLG_EquipChange_SLOTInfo Create Errro id " + _item_id.ToString() );
            return;
        }
        itemEquipData = DataManager.TABLE_ITEM_EQUIP[_item_id];

        gameObject.SetActive( true );
        this.item_id = _item_id;
        itemData = DataManager.TABLE_ITEM[_item_id];
        UpdateUI();
    }

    /// <summary>
    /// Builds the yellow stat block for the equip type, then a green block with the current enchant
    /// bonus if there is one. Amulet piercing is written with "+%" before the number, so a value of
    /// 5 shows as "+%5".
    /// </summary>
    private string getItemDesc() {
        StringMerge desc = new StringMerge();

        desc += "[FFFF00]";

        if ( itemEquipData.equiptype == (int)EQUIP_TYPE.WEAPON ) {
            desc += DataManager.GetString( "IDS_STAT_STR" ) + " +" + itemEquipData.add_str.ToString();
            desc += "\n";
            desc += DataManager.GetString( "IDS_STAT_KNOCKBACK" ) + " +" + itemEquipData.knockback.ToString() + "m";
            desc += "\n";
            desc += DataManager.GetString( "IDS_STAT_ATT_SPEED" ) + " " + itemEquipData.attackSpeed.ToString();
        } else if ( itemEquipData.equiptype == (int)EQUIP_TYPE.BODY ) {
            desc += DataManager.GetString( "IDS_STAT_CON" ) + " +" + itemEquipData.add_con.ToString();
            desc += "\n";
            desc += DataManager.GetString( "IDS_STAT_HP" ) + " +" + itemEquipData.add_maxHp.ToString();
        } else if ( itemEquipData.equiptype == (int)EQUIP_TYPE.RING ) {
            desc += DataManager.GetString( "IDS_STAT_CON" ) + " +" + itemEquipData.add_con.ToString();
            desc += "\n";
            desc += DataManager.GetString( "IDS_STAT_STR" ) + " +" + itemEquipData.add_str.ToString();
            desc += "\n";
            desc += DataManager.GetString( "IDS_STAT_HP" ) + " +" + itemEquipData.add_maxHp.ToString();
        } else if ( itemEquipData.equiptype == (int)EQUIP_TYPE.AMULET ) {
            desc += DataManager.GetString( "IDS_STAT_PIERCING" ) + " +%" + itemEquipData.piercingChance.ToString();
            desc += "\n";
            desc += DataManager.GetString( "IDS_STAT_MAGNETIC" ) + " " + itemEquipData.event_magnetic.ToString();
            desc += "\n";
            desc += DataManager.GetString( "IDS_STAT_SUPER" ) + " " + itemEquipData.event_super.ToString();
        }

        if ( curEnchantData != null ) {
            desc += "[00FF00]";
            desc += "\n";
            desc += DataManager.GetString( "IDS_STAT_ENCHANT" );
            desc += "\n";

            desc += getEnchantString( curEnchantData );
        }

        return desc.text;
    }

    /// <summary>
    /// Lists the positive CON and STR bonuses, with a comma only when both are present. Example:
    /// add_con 3 and add_str 2 give "&lt;CON&gt; +3,&lt;STR&gt; +2"; if both are 0 the result is an
    /// empty string.
    /// </summary>
    private string getEnchantString( Data_ITEM_ENCHANT data ) {
        StringMerge enchantStr = new StringMerge();
        if ( data.add_con > 0 ) {
            enchantStr += DataManager.GetString( "IDS_STAT_CON" ) + " +" + data.add_con.ToString();
            if ( data.add_str > 0 ) enchantStr += "," ;
        }
        if ( data.add_str > 0 ) {
            enchantStr += DataManager.GetString( "IDS_STAT_STR" ) + " +" + data.add_str.ToString();
        }

        return enchantStr.text;
    }
}
