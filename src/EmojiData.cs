/*
 * Builds fixed catalogs of image and text bubbles once per instance. The constructor calls
 * InitData, which fills ten image entries and eight text entries, each with its own list of
 * candidate replies, and then six situational lists of standalone entries. Text content is
 * resolved through GameLocalization while the lists are built, so it reflects the language active
 * at construction and is not refreshed afterwards. The properties return the live lists
 * themselves, so a caller that adds, removes or reorders entries changes what every other holder
 * of this instance sees.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EmojiData
{
    // emoji for bubble
    private List<Emoji> emoji = null;
    /// <summary>
    /// Eight text bubbles, each with its own reply list; they are appended to emojiInfos after the
    /// image entries.
    /// </summary>
    private List<Emoji> textEmoji = null;
    // all
    private List<Emoji> emojiInfos = null;

    // 对手找到时
    private List<Emoji> opponetfountEmojis = null;

    // 动画之后
    private List<Emoji> afterEffectEmojis = null;
    // 一段舞蹈开始之后
    private List<Emoji> afterEachDanceEmojis = null;
    // 一小节舞蹈之后
    private List<Emoji> afterEachRoundEmojis = null;

    /// <summary>
    /// End-of-game lists; unlike the three in-game situational lists, neither of these two contains
    /// a null entry.
    /// </summary>
    private List<Emoji> loseGameEmojis = null;
    private List<Emoji> winGameEmojis = null;

    /// <summary>
    /// Every list is created and filled before the constructor returns, so no property returns null
    /// on a constructed instance.
    /// </summary>
    public EmojiData ()
    {
        InitData();
    }

    /// <summary>
    /// The ten image entries, Emoji/001 through Emoji/010 in that order, as the same list instance
    /// on every call.
    /// </summary>
    public List<Emoji> Emoji
    {
        get
        {
            return emoji;
        }
    }

    /// <summary>
    /// The eight text entries in build order by key: hi, congrats, nice, wow, goodluck, iwaslucky,
    /// thx, ilikeit; each stores the localized text rather than the key.
    /// </summary>
    public List<Emoji> TextEmoji
    {
        get
        {
            return textEmoji;
        }
    }

    /// <summary>
    /// The combined 18 entries: indices 0 to 9 are the image entries and 10 to 17 the text entries.
    /// They are the same object references held by Emoji and TextEmoji, not copies.
    /// </summary>
    public List<Emoji> EmojiInfos
    {
        get
        {
            return emojiInfos;
        }
    }

    /// <summary>
    /// Three entries, built with the two-argument constructor, so none has a reply list.
    /// </summary>
    public List<Emoji> OpponetfountEmojis
    {
        get
        {
            return opponetfountEmojis;
        }
    }

    /// <summary>
    /// Eight slots whose last element is null, so only seven are usable.
    /// </summary>
    public List<Emoji> AfterEffectEmojis
    {
        get
        {
            return afterEffectEmojis;
        }
    }

    /// <summary>
    /// Ten slots ending in null; same content as AfterEachRoundEmojis but separate instances, so
    /// changing an entry in one leaves the other untouched.
    /// </summary>
    public List<Emoji> AfterEachDanceEmojis
    {
        get
        {
            return afterEachDanceEmojis;
        }
    }

    /// <summary>
    /// Ten slots ending in null, matching AfterEachDanceEmojis entry for entry.
    /// </summary>
    public List<Emoji> AfterEachRoundEmojis
    {
        get
        {
            return afterEachRoundEmojis;
        }
    }

    /// <summary>
    /// Eight entries, two text and six image, with no null.
    /// </summary>
    public List<Emoji> LoseGameEmojis
    {
        get
        {
            return loseGameEmojis;
        }
    }

    /// <summary>
    /// Seven entries, four text and three image, with no null.
    /// </summary>
    public List<Emoji> WinGameEmojis
    {
        get
        {
            return winGameEmojis;
        }
    }

    /// <summary>
    /// Only the constructor calls this. It assigns new lists instead of clearing old ones, so a
    /// second call would leave earlier holders of the old lists with data that no longer matches
    /// the properties.
    /// </summary>
    private void InitData()
    {
        // all
        emojiInfos = new List<Emoji>();

        // emoji
        emoji = new List<Emoji>();
        // Image entries must be added before the AddRange into emojiInfos, and text entries before
        // the second AddRange, or emojiInfos misses them.
        textEmoji = new List<Emoji>();

        // Entries in the six situational lists are standalone objects whose opponentDatas is left
        // null.
        opponetfountEmojis = new List<Emoji>();

        afterEffectEmojis = new List<Emoji>();
        afterEachDanceEmojis = new List<Emoji>();
        afterEachRoundEmojis = new List<Emoji>();

        loseGameEmojis = new List<Emoji>();
        winGameEmojis = new List<Emoji>();

        // Scratch variables reused for every entry; each entry still gets fresh objects because
        // both are reassigned with new before they are filled.
        List<Emoji> tmpOpponentEmoji = null;
        Emoji tmpEmoji = null;

        // 加载表情数据
        tmpEmoji = new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 1));
        // A new list per entry is required: opponentDatas keeps the reference, so clearing and
        // refilling one shared list would change the replies of every entry built earlier.
        tmpOpponentEmoji = new List<Emoji>();
        // The D3 format pads to three digits, so 1 gives Emoji/001 and 10 gives Emoji/010.
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 1)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_hi")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_congrats")));
        // Reply lists may hold null slots, so any reader must check an element for null before
        // reading its type or emojiContent.
        tmpOpponentEmoji.Add(null);

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        emoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 2));
        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 2)));
        // Replies are new instances, not references into the emoji list, so matching a reply to a
        // catalog entry must compare type and emojiContent rather than references.
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 7)));
        tmpOpponentEmoji.Add(null);

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        emoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 3));

        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 2)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 3)));
        tmpOpponentEmoji.Add(null);

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        emoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 4));

        tmpOpponentEmoji = new List<Emoji>();
        // Reply lists vary in length and null count; this one has four real replies and no null.
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 6)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 5)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_hi")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_nice")));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        emoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 5));

        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_nice")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        // Duplicates are kept as separate slots: thx fills three of these four.
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        emoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 6));

        tmpOpponentEmoji = new List<Emoji>();
        // A single reply with no null slot.
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        emoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 7));

        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 2)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 3)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 8)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 10)));
        // A null may follow several real replies, so the list length includes it.
        tmpOpponentEmoji.Add(null);

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        emoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 8));

        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 10)));
        // Three of this entry's four slots are null.
        tmpOpponentEmoji.Add(null);
        tmpOpponentEmoji.Add(null);
        tmpOpponentEmoji.Add(null);

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        emoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 9));

        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 1)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        emoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 10));

        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 6)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        emoji.Add(tmpEmoji);

        // AddRange copies the ten references at this moment; anything added to emoji afterwards
        // would not appear in emojiInfos.
        emojiInfos.AddRange(emoji);
        // 加载对话泡泡数据
        tmpEmoji = new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_hi"));
        tmpOpponentEmoji = new List<Emoji>();
        // Text entries carry reply lists too; hi answers with a single hi.
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_hi")));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        textEmoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_congrats"));
        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        textEmoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_nice"));
        tmpOpponentEmoji = new List<Emoji>();
        // Reply lists for text entries can mix image and text replies.
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 1)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        textEmoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_wow"));
        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 1)));
        // Five slots, four of them null.
        tmpOpponentEmoji.Add(null);
        tmpOpponentEmoji.Add(null);
        tmpOpponentEmoji.Add(null);
        tmpOpponentEmoji.Add(null);

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        textEmoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_goodluck"));
        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 1)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        textEmoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_iwaslucky"));
        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 5)));
        // Two image replies and no null.
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 10)));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        textEmoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx"));
        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 1)));
        // thx has one real reply and one null slot.
        tmpOpponentEmoji.Add(null);

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        textEmoji.Add(tmpEmoji);

        tmpEmoji = new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_ilikeit"));
        tmpOpponentEmoji = new List<Emoji>();
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 5)));
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));
        // A null can sit between real replies, not only at the end, so a reader cannot stop at the
        // first null.
        tmpOpponentEmoji.Add(null);
        tmpOpponentEmoji.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_thx")));

        tmpEmoji.opponentDatas = tmpOpponentEmoji;

        textEmoji.Add(tmpEmoji);

        // Appends the eight text references after the image entries, giving 18; the situational
        // lists built below are not added.
        emojiInfos.AddRange(textEmoji);
        // 对手找到时
        opponetfountEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_hi")));
        // Situational entries are not taken from the catalogs; each is a new Emoji, so reference
        // comparison with catalog entries fails.
        opponetfountEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_goodluck")));
        opponetfountEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 7)));

        //    动画之后
        afterEffectEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_ilikeit")));
        afterEffectEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_wow")));
        afterEffectEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_nice")));
        afterEffectEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 5)));
        afterEffectEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 6)));
        afterEffectEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 9)));
        afterEffectEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 10)));
        // The trailing null counts toward Count, giving eight slots with seven usable entries.
        afterEffectEmojis.Add(null);

        //    一段舞蹈开始之后
        afterEachDanceEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_congrats")));
        afterEachDanceEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_nice")));
        afterEachDanceEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_wow")));
        afterEachDanceEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_ilikeit")));
        afterEachDanceEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 5)));
        afterEachDanceEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 6)));
        afterEachDanceEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 7)));
        afterEachDanceEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 9)));
        afterEachDanceEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 10)));
        // Again a trailing null: ten slots, nine usable.
        afterEachDanceEmojis.Add(null);

        //    一小节舞蹈之后
        afterEachRoundEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_congrats")));
        afterEachRoundEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_nice")));
        afterEachRoundEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_wow")));
        afterEachRoundEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_ilikeit")));
        afterEachRoundEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 5)));
        afterEachRoundEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 6)));
        afterEachRoundEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 7)));
        afterEachRoundEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 9)));
        afterEachRoundEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 10)));
        // Same trailing null as the previous list, ten slots in total.
        afterEachRoundEmojis.Add(null);

        //    [对手输了比赛时]
        loseGameEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_congrats")));
        loseGameEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_wow")));
        loseGameEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 2)));
        loseGameEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 3)));
        loseGameEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 5)));
        loseGameEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 8)));
        loseGameEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 9)));
        // No trailing null here, so every slot is usable.
        loseGameEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 10)));

        //    [对手赢了比赛时]
        winGameEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_congrats")));
        winGameEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_wow")));
        winGameEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_goodluck")));
        winGameEmojis.Add(new Emoji(EmojiType.Text, GameLocalization.Get("txt_battle_bubble_iwaslucky")));
        winGameEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 1)));
        winGameEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 4)));
        // Last of seven entries; this list also ends without a null.
        winGameEmojis.Add(new Emoji(EmojiType.Emoji, string.Format("Emoji/{0:D3}", 7)));
    }
}
