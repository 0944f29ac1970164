-- The game's config tables. GetConfig(name) returns one table of rows; a row's position is its id.
-- Rows that follow a rule are built by the loops below.

local cfg = {}

local function pick(value, ...)
    for _, n in ipairs({...}) do
        if value <= n then return _ end
    end
    return select('#', ...) + 1
end

-- Cars: 9 types of 32 rows. Grade (jieji) 1 is levels 1-10, grade 2 levels 10-20, grade 3
-- levels 20-30; evolving moves to the next row at the same level.
local carNames = {
    {"闪电", "Lightning"}, {"猎豹", "Cheetah"}, {"飓风", "Hurricane"}, {"雷霆", "Thunder"},
    {"烈焰", "Blaze"}, {"幻影", "Phantom"}, {"战神", "Warlord"}, {"极光", "Aurora"}, {"王者", "King"},
}
cfg.CarConfig = {}
for t = 1, 9 do
    for k = 1, 32 do
        local jieji = pick(k, 10, 21)
        local lv = k - jieji + 1
        local last = (k == 10 or k == 21 or k == 32)
        table.insert(cfg.CarConfig, {
            zh_name = carNames[t][1], en_name = carNames[t][2], type = t, jieji = jieji, lv = lv,
            expendOil = 1, oil = 100 + 5 * lv + 10 * t, aSpeed = 30 + t, highSpeed = 300 + 10 * t + 2 * lv,
            limitSpeed = 400 + 10 * t + 2 * lv, comboAddSpeed = 1, speedDownTime = 1,
            frontColliderSpeed = 5, sideColliderSpeed = 2, frontColliderOil = 10, sideColliderOil = 5,
            skillSlotCnt = jieji, lvUpNeedExp = 50 * lv, lvUpNeedCoin = 100 * lv,
            lvUpNextId = last and 0 or #cfg.CarConfig + 2,
            jjUpNeedHonor = 100 * jieji, jjUpNeedCoin = 1000 * jieji,
            jjUpNextId = (k == 10 or k == 21) and #cfg.CarConfig + 2 or 0,
        })
    end
end

-- A car bought: its first row and its slots (a skill id, 0 an empty slot, -1 a locked one).
cfg.CarQrcodeConfig = {}
for t = 1, 9 do
    table.insert(cfg.CarQrcodeConfig, {
        zh_name = carNames[t][1], en_name = carNames[t][2], carId = 1 + (t - 1) * 32,
        defaultSkill1 = 1 + ((t - 1) % 5) * 11, defaultSkill2 = 0, defaultSkill3 = -1,
        costCoin = t <= 6 and 2000 * t or 0, costDiamond = t > 6 and 100 * t or 0,
    })
end

-- Skills: 14 types of 11 levels; types 1-5 are fired in a race, 6-14 are passive. A value is what
-- its reader takes: the sprint's speed (1), the shield's hits (3), double coins' percent (5), the
-- acceleration bonus in tenths (12), and thousandths for the other passive skills.
local skillValues = {[1] = function(lv) return 50 + 5 * lv end, [3] = function(lv) return lv end,
    [5] = function(lv) return 200 end, [12] = function(lv) return lv end}
local skillNames = {
    {"冲刺", "Sprint"}, {"磁铁", "Magnet"}, {"护盾", "Shield"}, {"导弹", "Missile"}, {"双倍金币", "Double coins"},
    {"省油", "Save oil"}, {"免撞", "Mute collide"}, {"完美加成", "Perfect bonus"}, {"得分加成", "Score bonus"},
    {"距离加成", "Distance bonus"}, {"油箱增益", "Oil box"}, {"加速加成", "Speed bonus"},
    {"金币加成", "Coin bonus"}, {"经验加成", "Exp bonus"},
}
cfg.SkillConfig = {}
for t = 1, 14 do
    for lv = 1, 11 do
        table.insert(cfg.SkillConfig, {
            type = t, zh_name = skillNames[t][1], en_name = skillNames[t][2], isPassive = t > 5 and 1 or 0,
            lv = lv, effectTime = 1000 * (5 + lv), value = skillValues[t] and skillValues[t](lv) or 10 * lv, lvUpNeedLv = 2 * (lv - 1), lvUpNeedCoin = 100 * lv,
            lvUpNextId = lv < 11 and #cfg.SkillConfig + 2 or 0,
            zh_desc = skillNames[t][1] .. lv .. "级", en_desc = skillNames[t][2] .. " level " .. lv,
        })
    end
end

-- Items: coin, diamond, exp and honor, then one skill piece for each skill type (value1 the
-- skill it makes, value2 the pieces it takes).
cfg.ItemConfig = {
    {type = 1, zh_name = "金币", en_name = "Coin", zh_desc = "金币", en_desc = "Coins", value1 = 0, value2 = 0},
    {type = 2, zh_name = "钻石", en_name = "Diamond", zh_desc = "钻石", en_desc = "Diamonds", value1 = 0, value2 = 0},
    {type = 3, zh_name = "经验", en_name = "Exp", zh_desc = "经验", en_desc = "Experience", value1 = 0, value2 = 0},
    {type = 4, zh_name = "荣誉", en_name = "Honor", zh_desc = "荣誉", en_desc = "Honor", value1 = 0, value2 = 0},
}
for t = 1, 14 do
    table.insert(cfg.ItemConfig, {
        type = 5, zh_name = skillNames[t][1] .. "碎片", en_name = skillNames[t][2] .. " piece",
        zh_desc = "技能碎片", en_desc = "Skill piece", value1 = (t - 1) * 11 + 1, value2 = 10,
    })
end

cfg.MapConfig = {
    {zh_name = "玫瑰王国", en_name = "Kingdom of Rose", needStar = 0},
    {zh_name = "雄鹿王国", en_name = "Kingdom of Buck", needStar = 9},
    {zh_name = "百合王国", en_name = "Kingdom of Lily", needStar = 18},
}

-- Levels: rows 1-81 are 3 maps x 9 levels x 3 stars; rows 82-90 the special levels 10-12 of each
-- map (endless, gems, cards); row 91 the PK race. Each row has its own daily play count.
cfg.TaskConfig = {}
cfg.MapLevelPlayCntConfig = {}
local starTasks = {{{0}, {0}}, {{1}, {90000}}, {{3}, {10}}}
local function level(mapId, levelId, kind, needLv, front, types, values, plays)
    table.insert(cfg.TaskConfig, {
        mapId = mapId, levelId = levelId, zh_name = mapId .. "-" .. levelId, en_name = mapId .. "-" .. levelId,
        zh_desc = "关卡", en_desc = "Level", type = kind, canPlayId = #cfg.TaskConfig + 1,
        isScore = kind == 0 and 0 or 1, isUseOil = 1, needLv = needLv, needFrontTaskId = front,
        taskType = types, taskValue = values,
        firstCoin = 100 * mapId, firstExp = 50 * mapId, firstHonor = 10, firstDropId = 1,
        againCoin = 50 * mapId, againExp = 20 * mapId, againHonor = 0, againDropId = 2,
    })
    table.insert(cfg.MapLevelPlayCntConfig, {canPlayEachDay = plays})
end
for m = 1, 3 do
    for l = 1, 9 do
        for s = 1, 3 do
            local index = #cfg.TaskConfig
            local front = s > 1 and index or (index >= 3 and index - 2 or 0)
            level(m, l, 0, (m - 1) * 10 + l, front, starTasks[s][1], starTasks[s][2], 5)
        end
    end
end
for m = 1, 3 do
    level(m, 10, 1, 1, 0, {0}, {0}, 3)
    level(m, 11, 2, 1, 0, {0}, {0}, 3)
    level(m, 12, 3, 1, 0, {0}, {0}, 3)
end
level(1, 13, 0, 1, 0, {0}, {0}, 100)

-- Boss fire patterns: ';' between shots, ':' between the fire kinds of one shot.
cfg.BossAIConfig = {
    {stage1AI = "1;2;1", stage2AI = "1:2;2;1:2"},
}

cfg.PKTitleConfig = {
    {zh_name = "新手", en_name = "Rookie", needScore = 0, canDown = 0},
    {zh_name = "车手", en_name = "Racer", needScore = 1100, canDown = 1},
    {zh_name = "车王", en_name = "Champion", needScore = 1500, canDown = 1},
}

-- Drops shown on a level: the item ids that may drop.
cfg.DropConfig = {
    {showIds = {5, 6, 7}},
    {showIds = {5}},
}

-- One row per ConfigData.ScoreTypeEnum value, in order.
cfg.ScoreConfig = {
    {addScore = 10}, {addScore = 20}, {addScore = 50}, {addScore = 1},
    {addScore = 100}, {addScore = 50}, {addScore = 30}, {addScore = 60},
}

local function billboard()
    return {
        {startRank = 1, endRank = 1, rewardDiamond = 100, rewardCoin = 5000, rewardExp = 500, rewardHonor = 100, rewardItemId = 5, rewardItemCnt = 5},
        {startRank = 2, endRank = 10, rewardDiamond = 50, rewardCoin = 2000, rewardExp = 200, rewardHonor = 50, rewardItemId = 5, rewardItemCnt = 2},
        {startRank = 11, endRank = 9999, rewardDiamond = 10, rewardCoin = 1000, rewardExp = 100, rewardHonor = 10, rewardItemId = 0, rewardItemCnt = 0},
    }
end
cfg.BPKScoreConfig = billboard()
cfg.BEndlessScoreConfig = billboard()
cfg.BGemScoreConfig = billboard()
cfg.BSecretScoreConfig = billboard()

-- Tasks: type is the screen (1 match, 2 mission, 3 skill, 4 friend), taskType what is counted
-- (ConfigData.TaskEnum), action 1 a Go button to the adventure map.
local function task(kind, zh, en, taskType, taskValue, coin, diamond, action)
    return {
        type = kind, zh_name = zh, en_name = en, zh_desc = zh, en_desc = en, taskType = taskType,
        taskValue = taskValue, rewardDiamond = diamond, rewardCoin = coin, rewardExp = 0, rewardHonor = 0,
        rewardItemId = 0, rewardItemCnt = 0, action = action,
    }
end
cfg.DailyTaskConfig = {
    task(1, "破坏3辆赛欧", "Destroy 3 cars", 1, 3, 200, 0, 1),
    task(2, "通过2次普通关卡", "Pass 2 normal levels", 5, 2, 300, 0, 1),
    task(3, "发动1次加速", "Fire sprint once", 9, 1, 0, 5, 1),
}
cfg.AchivTaskConfig = {
    task(1, "达到10连击", "Reach a 10 combo", 2, 10, 500, 0, 1),
    task(2, "通过10次普通关卡", "Pass 10 normal levels", 5, 10, 0, 20, 1),
    task(4, "好友助力5次", "Get 5 friend boosts", 14, 5, 1000, 0, 0),
}

-- Items a level adds to the track, by distance.
cfg.ItemAddConfig = {
    {itemId = 5, taskId = 1, dis_1 = 500, dis_2 = 1000, dis_3 = 1500, dis_4 = 2000, dis_5 = 2500},
}

-- The coin shop: coins bought with diamonds.
cfg.CoinBuyConfig = {
    {coinNum = 1000, needDiamond = 10},
    {coinNum = 5500, needDiamond = 50},
    {coinNum = 12000, needDiamond = 100},
}

-- Small prize boxes: each entry is an item with its count and weight.
cfg.DropRateConfig = {
    {items = {{id = 5, cnt = 1, rate = 50}, {id = 6, cnt = 1, rate = 30}, {id = 7, cnt = 1, rate = 20}}},
}

cfg.LoadTipsConfig = {
    {zh_cn = "连击越多，速度越快。", en_us = "The longer the combo, the faster the car."},
    {zh_cn = "升级赛车可以解锁技能栏。", en_us = "Evolve a car to unlock its skill slots."},
}

local texts = {
    {"acc_addition", "加速加成", "Acceleration bonus"},
    {"account_at_least_6", "账号至少6位", "The account needs at least 6 characters"},
    {"account_not_exist", "账号不存在", "The account does not exist"},
    {"account_used", "账号已被使用", "The account is taken"},
    {"acquisitive", "获得", "Gained"},
    {"activity_title_1", "{0}签到", "{0} sign-in"},
    {"activity_title_2", "新手特惠", "Newcomer rewards"},
    {"add_friend_invited", "{0}请求加你为好友", "{0} wants to be your friend"},
    {"add_friend_tips_1", "已向{0}发送好友请求", "Friend request sent to {0}"},
    {"add_friend_tips_2", "好友数量已满", "Your friend list is full"},
    {"add_friend_tips_3", "对方好友已满", "Their friend list is full"},
    {"add_friend_tips_4", "{0}已成为你的好友", "{0} is now your friend"},
    {"add_friend_tips_5", "{0}拒绝了你的请求", "{0} declined your request"},
    {"add_friend_tips_6", "已处理好友请求", "Request answered"},
    {"add_friend_tips_7", "{0}请求加你为好友", "{0} sent you a friend request"},
    {"add_friend_tips_8", "已是好友或已发送过请求", "Already friends, or already asked"},
    {"add_friend_tips_9", "已向所有人发送请求", "Requests sent to everyone"},
    {"add_friend_tips_10", "输入玩家名字", "Enter a player name"},
    {"add_friend_tips_11", "不能添加自己", "You can't add yourself"},
    {"add_friend_tips_12", "确定删除好友{0}？", "Remove {0} from your friends?"},
    {"arena_reward_tips", "竞技场奖励", "Arena rewards"},
    {"can_not_get_reward", "还不能领取", "Not yet claimable"},
    {"car_activated", "该赛车已激活", "This car is already activated"},
    {"car_best_class", "已是最高品阶", "The car is at its best class"},
    {"car_in_correct position", "{0}已就位", "{0} is in position"},
    {"car_level", "等级 {0}", "Level {0}"},
    {"car_need_activate", "请先激活该赛车", "Activate this car first"},
    {"car_need_enough_level", "赛车需要达到{0}级", "The car needs level {0}"},
    {"car_not_top_level", "赛车未到最高等级", "The car is not at its top level"},
    {"car_score", "性能 {0}", "Score {0}"},
    {"car_top_level", "已是最高等级", "Top level reached"},
    {"car_top_level_to_evolve", "已满级，请突破", "Top level: evolve the car"},
    {"code_used", "激活码已被使用", "The code was already used"},
    {"coin_addition", "金币加成", "Coin bonus"},
    {"coins_not_enough", "金币不足", "Not enough coins"},
    {"coming_soon", "敬请期待", "Coming soon"},
    {"complete_front_mission", "请先完成前置关卡", "Finish the previous mission first"},
    {"condition_all_combo", "连击次数{0}", "Combos {0}"},
    {"condition_attack", "被攻击少于{0}次", "Hit fewer than {0} times"},
    {"condition_coin", "收集{0}金币", "Collect {0} coins"},
    {"condition_destroy", "破坏{0}辆车", "Destroy {0} cars"},
    {"condition_gem", "收集{0}宝石", "Collect {0} gems"},
    {"condition_hp", "完成比赛", "Finish the race"},
    {"condition_max_combo", "最大连击{0}", "Max combo {0}"},
    {"condition_score", "得分{0}", "Score {0}"},
    {"condition_time", "{0}秒内完成", "Finish within {0} s"},
    {"day_", "第", "Day "},
    {"develop_oilbox", "油箱增益", "Oil box bonus"},
    {"distance", "距离", "Distance"},
    {"distance_addition", "距离加成", "Distance bonus"},
    {"evolve_success", "突破成功", "Evolved"},
    {"exp_addition", "经验加成", "Exp bonus"},
    {"experiences_not_enough", "经验不足", "Not enough experience"},
    {"finished_card", "完成卡牌", "Cards done"},
    {"flank_ahead", "前方注意", "Watch ahead"},
    {"friend_list_full", "好友列表已满", "The friend list is full"},
    {"gain_gem", "获得宝石", "Gems"},
    {"gem_training", "宝石训练", "Gem training"},
    {"get_rank_reward_tips", "没有可领取的排名奖励", "No rank reward to claim"},
    {"give_up_pk_tips", "放弃比赛，积分{0}", "You gave up: score {0}"},
    {"guide_activate_car", "点击激活赛车", "Tap to activate the car"},
    {"guide_car_place", "赛车就位", "Car in place"},
    {"guide_match_jump", "点击跳跃", "Tap to jump"},
    {"guide_match_left", "点击左转", "Tap to steer left"},
    {"guide_match_right", "点击右转", "Tap to steer right"},
    {"guide_start_game", "点击开始游戏", "Tap to start"},
    {"guide_upgrade", "点击升级赛车", "Tap to upgrade the car"},
    {"honor_not_enough", "荣誉不足", "Not enough honor"},
    {"infinite_training", "无限训练", "Endless training"},
    {"integral", "积分", "Score"},
    {"invincible_sprint", "无敌冲刺", "Invincible sprint"},
    {"is_inlay_skill", "确定镶嵌{0}？", "Inlay {0}?"},
    {"is_unload_skill", "确定卸下{0}？", "Take off {0}?"},
    {"kicked_login_again", "你已被踢下线，请重新登录", "You were kicked: log in again"},
    {"kindom_of_buck", "雄鹿王国", "Kingdom of Buck"},
    {"kindom_of_rose", "玫瑰王国", "Kingdom of Rose"},
    {"kindom_of_yuri", "百合王国", "Kingdom of Lily"},
    {"level_not_enough", "等级不足", "Level too low"},
    {"level_up", "升级成功", "Level up"},
    {"loading_without_network", "加载中", "Loading"},
    {"mute_collide", "免撞", "No collision"},
    {"my_rank", "我的排名：{0}", "My rank: {0}"},
    {"mysterious_training", "神秘训练", "Mystery training"},
    {"need_sign_cnt_tips", "需要签到{0}次", "Needs {0} sign-ins"},
    {"need_star_enough", "需要{0}颗星", "Needs {0} stars"},
    {"nickname_not_null", "昵称不能为空", "The nickname can't be empty"},
    {"nickname_used", "昵称已被使用", "The nickname is taken"},
    {"not_on_the_list", "未上榜", "Not ranked"},
    {"ok", "确定", "OK"},
    {"password_at_least_6", "密码至少6位", "The password needs at least 6 characters"},
    {"password_error", "账号不存在或密码错误", "The account does not exist or the password is wrong"},
    {"password_not_same", "两次密码不一致", "The passwords differ"},
    {"perfect_addition", "完美加成", "Perfect bonus"},
    {"player_not_found", "未找到玩家", "Player not found"},
    {"please_confirm_password", "请确认密码", "Confirm the password"},
    {"please_enter_account", "请输入账号", "Enter the account"},
    {"please_enter_password", "请输入密码", "Enter the password"},
    {"qq_login_fail", "QQ登录失败", "QQ sign-in failed"},
    {"qrcode_error", "二维码错误", "Wrong QR code"},
    {"rank_reward_tips", "{0}排名前{1}可获得奖励", "{0}: the top {1} get rewards"},
    {"reward_has_got", "奖励已领取", "Reward already claimed"},
    {"same_account_login_again", "账号在别处登录，请重新登录", "The account logged in elsewhere: log in again"},
    {"save_oil", "省油", "Save oil"},
    {"score_addition", "得分加成", "Score bonus"},
    {"server_overload", "服务器已满", "The server is full"},
    {"sign_cost", "补签需要20钻石", "A make-up sign-in costs 20 diamonds"},
    {"sign_count", "已签到{0}天", "Signed in {0} days"},
    {"skill_compound_success", "技能合成成功", "Skill made"},
    {"skill_will_replace", "将替换{0}", "Replaces {0}"},
    {"string_coin_double", "双倍金币", "Double coins"},
    {"string_defense", "防护", "Shield"},
    {"string_duration", "持续", "Lasts"},
    {"string_meter", "米", "m"},
    {"string_missile", "导弹", "Missile"},
    {"string_second", "秒", "s"},
    {"string_time", "时间", "Time"},
    {"time_not_enough", "今日次数已用完", "No plays left today"},
    {"unlock_after_evolve", "突破后解锁", "Unlocks after evolving"},
    {"unlock_current_car", "请先解锁当前赛车", "Unlock this car first"},
    {"wechat_login_fail", "微信登录失败", "WeChat sign-in failed"},
    {"your_diamond_not_enough", "钻石不足", "Not enough diamonds"},
}
for month = 1, 12 do
    table.insert(texts, {"month_" .. month, month .. "月", os.date("%B", os.time({year = 2000, month = month, day = 1}))})
end
cfg.OTConfig = {}
for _, t in ipairs(texts) do
    table.insert(cfg.OTConfig, {key = t[1], zh_cn = t[2], en_us = t[3]})
end

function GetConfig(name)
    return cfg[name]
end

-- What LuaConfigData prints: the folder it was read from and the sizes of the car and level tables.
function GetValue()
    return luaPath or "", #cfg.CarConfig, #cfg.TaskConfig
end
