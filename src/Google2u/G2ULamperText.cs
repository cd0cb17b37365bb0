//------------------------------------------------------------
//    WARNING: Please do not modify this file.
//    It is automatically generated from the file:
//    'LamperText'
//------------------------------------------------------------
using System;
using System.Collections.Generic;

namespace Google2u
{
    /// <summary>
    /// Holds a fixed set of text rows, one per rowIds member, each with an id and seven text
    /// columns. The value of a rowIds member is also the index of its row in Rows, so the enum,
    /// rowNames and the constructor's Add calls have to list the same 44 entries in the same order.
    /// Code reaches the table through Instance and fetches a row by enum value or by name; each
    /// lookup logs and returns null when it can't resolve the id.
    /// </summary>
    public sealed class G2ULamperText : IGoogle2uDB
    {
        /// <summary>
        /// Members take implicit values from 0 (Lamper01_Name) to 43 (ScoreScroll_Description).
        /// Those values are used directly as list indexes, so inserting, removing or reordering a
        /// member without the same change to the constructor makes lookups return a neighbouring
        /// row.
        /// </summary>
        public enum rowIds
        {
          /// <summary>
          /// Names and descriptions of the five Lamper entries alternate, so entry n has its name
          /// at index 2n-2 and its description at 2n-1; for example Lamper03_Name is 4 and
          /// Lamper03_Description is 5.
          /// </summary>
          Lamper01_Name,
          Lamper01_Description,
          Lamper02_Name,
          Lamper02_Description,
          Lamper03_Name,
          Lamper03_Description,
          Lamper04_Name,
          Lamper04_Description,
          Lamper05_Name,
          Lamper05_Description,
          /// <summary>
          /// Tutorial members run from index 10 here to index 36 (tutorial_biteyFireballReminder);
          /// their order here fixes where each message sits in Rows.
          /// </summary>
          tutorial_welcome_01,
          tutorial_welcome_02,
          tutorial_controls_Title,
          tutorial_controls_Description,
          tutorial_explore_Title,
          tutorial_explore_Description,
          tutorial_watchForBiteys,
          tutorial_drainLife,
          tutorial_collectLight,
          tutorial_learnDefense,
          tutorial_jewelBoost,
          tutorial_attackBiteys,
          tutorial_tryJewelBoost,
          tutorial_anotherSparks,
          tutorial_boost,
          tutorial_dodgeBiteys,
          tutorial_staySafe,
          tutorial_ohNo,
          tutorial_phew,
          tutorial_tryBoostFireball,
          tutorial_feelBurn,
          tutorial_greatCombo,
          tutorial_rescue,
          /// <summary>
          /// Unlike its neighbours this name starts with an upper-case T. The string lookups call
          /// Enum.Parse without ignoring case, so only this exact spelling works;
          /// "tutorial_BiteyReminder" is logged as not a member and gives null.
          /// </summary>
          Tutorial_BiteyReminder,
          tutorial_boostReminder,
          tutorial_jewelReminder,
          tutorial_biteyFireballReminder,
          /// <summary>
          /// The last seven members, indexes 37 to 43, cover the menu, death header, sign and score
          /// texts.
          /// </summary>
          MainMenu_UnlockFor,
          MainMenu_NotEnoughCoins,
          Death_Header,
          TutorialSign_Title,
          TutorialSign_Description,
          ScoreScroll_Title,
          ScoreScroll_Description
        }

    	/// <summary>
    	/// Parallel to rowIds: rowNames[i] is the name of the member with value i, so rowNames[40]
    	/// is "TutorialSign_Title". None of this class's methods read it, and it has to be changed
    	/// along with the enum to stay parallel.
    	/// </summary>
    	public string[] rowNames = { "Lamper01_Name", "Lamper01_Description", "Lamper02_Name", "Lamper02_Description", "Lamper03_Name", "Lamper03_Description", "Lamper04_Name", "Lamper04_Description", "Lamper05_Name", "Lamper05_Description", "tutorial_welcome_01", "tutorial_welcome_02", "tutorial_controls_Title", "tutorial_controls_Description", "tutorial_explore_Title", "tutorial_explore_Description", "tutorial_watchForBiteys", "tutorial_drainLife", "tutorial_collectLight", "tutorial_learnDefense", "tutorial_jewelBoost", "tutorial_attackBiteys", "tutorial_tryJewelBoost", "tutorial_anotherSparks", "tutorial_boost", "tutorial_dodgeBiteys", "tutorial_staySafe", "tutorial_ohNo", "tutorial_phew", "tutorial_tryBoostFireball", "tutorial_feelBurn", "tutorial_greatCombo", "tutorial_rescue", "Tutorial_BiteyReminder", "tutorial_boostReminder", "tutorial_jewelReminder", "tutorial_biteyFireballReminder", "MainMenu_UnlockFor", "MainMenu_NotEnoughCoins", "Death_Header", "TutorialSign_Title", "TutorialSign_Description", "ScoreScroll_Title", "ScoreScroll_Description" };
		/// <summary>
		/// Filled only by the private constructor, in rowIds order. It is public and mutable, and
		/// because every lookup indexes it by enum value, any Add, Remove or Insert made from
		/// outside shifts which row later lookups return.
		/// </summary>
		public List<G2ULamperTextRow> Rows = new List<G2ULamperTextRow>();
    
        /// <summary>
        /// Holder type for the single instance. Its static field initializer runs once, when the
        /// runtime initializes the type, which happens no later than the first Instance call, so
        /// all callers share one object without any explicit locking.
        /// </summary>
        private class NestedG2ULamperText
        {
            /// <summary>
            /// Calls the private constructor, so creating this one object also builds all 44 rows.
            /// </summary>
            internal static readonly G2ULamperText instance = new G2ULamperText();
        }

        /// <summary>
        /// Private, so the holder's field is the only instance. Each Add passes the row id followed
        /// by the seven text columns, and the order of the Add calls is what makes Rows[i] the row
        /// for rowIds value i.
        /// </summary>
        private G2ULamperText()
        {
            // Index 0, matching rowIds.Lamper01_Name and rowNames[0]; the first argument repeats
            // the id. The \n sequences inside the texts are line breaks that stay part of the
            // stored strings.
            Rows.Add(new G2ULamperTextRow("Lamper01_Name","Little Lamper","小灯侠","Little Lamper","リトルLamper","Wenig Lamper","Poco Lamper","Poco Lamper"));
            Rows.Add(new G2ULamperTextRow("Lamper01_Description","A brave little firefly with \na big glowing heart!","有着一颗闪耀之心的\n勇敢萤火虫！","A brave little firefly with \na big glowing heart!","と勇敢な小さなホタル\n大きな光るハート！","Ein tapferer kleiner Leuchtkäfer mit\nein großes glühendes Herz!","Un po 'lucciola coraggioso con\nun grande cuore incandescente!","Una pequeña luciérnaga valiente con\nun gran corazón que brilla intensamente!"));
            Rows.Add(new G2ULamperTextRow("Lamper02_Name","Ninja Lamper","忍者灯侠","Ninja Lamper","忍者Lamper","Ninja Lamper","Ninja Lamper","Ninja Lamper"));
            Rows.Add(new G2ULamperTextRow("Lamper02_Description","Gone in a flash!","消失在一刹那！","Gone in a flash!","フラッシュにゴーン！","Weg in einem Flash!","Andato in un lampo!","Gone en un flash!"));
            Rows.Add(new G2ULamperTextRow("Lamper03_Name","Pirate Lamper","海盗灯侠","Pirate Lamper","海賊Lamper","Pirate Lamper","Pirate Lamper","Pirata Lamper"));
            Rows.Add(new G2ULamperTextRow("Lamper03_Description","Yarrr. My booty glows!","瞧啊，我的宝藏会发光！","Yarrr. My booty glows!","Yarrr。私の戦利品が光ります！","Yarrr. Meine Beute glüht!","Yarrr. Il mio bottino brilla!","Yarrr. Mi botín brilla!"));
            Rows.Add(new G2ULamperTextRow("Lamper04_Name","Royal Lamper","皇家灯侠","Royal Lamper","ロイヤルLamper","Königliche Lamper","Reale Lamper","Royal Lamper"));
            Rows.Add(new G2ULamperTextRow("Lamper04_Description","A shining light in the darkness!","邪恶黑暗中闪耀的光芒！","A shining light in the darkness!","暗闇の中で輝く光！","Ein leuchtendes Licht in der Dunkelheit!","Una luce che brilla nelle tenebre!","Una luz que brilla en la oscuridad!"));
            Rows.Add(new G2ULamperTextRow("Lamper05_Name","Prof. Lamper","教授灯侠","Prof. Lamper","教授Lamper","Prof. Lamper","Prof. Lamper","Prof. Lamper"));
            Rows.Add(new G2ULamperTextRow("Lamper05_Description","Leading the way for the \nbrightest students!","为最聪明的学生们领航！","Leading the way for the \nbrightest students!","道をリード\n最も明るい学生！","Wegweisend für die\nintelligentesten Studenten!","Ad aprire la strada per la\ngli studenti più brillanti!","Liderando el camino para el\nlos estudiantes más brillantes!"));
            // Index 10, first of the tutorial rows, which follow the tutorial members of rowIds
            // one for one up to index 36.
            Rows.Add(new G2ULamperTextRow("tutorial_welcome_01","TUTORIAL START","即刻获取","TUTORIAL START","TUTORIAL START","TUTORIAL START","TUTORIAL START","TUTORIAL START"));
            Rows.Add(new G2ULamperTextRow("tutorial_welcome_02","LET'S FLY!","启程！","LET'S FLY!","LET'S FLY!","LET'S FLY!","LET'S FLY!","LET'S FLY!"));
            Rows.Add(new G2ULamperTextRow("tutorial_controls_Title","Look Around!","环顾四周！","Look Around!","周りを見て！","Umschauen!","Look Around!","¡Mira alrededor!"));
            // Columns of one row are independent strings: they can differ in wording and in where
            // the line breaks fall, and nothing here checks that they agree.
            Rows.Add(new G2ULamperTextRow("tutorial_controls_Description","Turn and Nod\nto direct your \nLamper forward.","上下左右扭转你的头部\n来改变小灯侠的方向","Turn and Nod your \nhead to direct  \nLamper's movement.","電源を入れて、ノド\nあなたを指示します\n前方Lamper。","Drehen und Nod\nzu richten Sie Ihre\nLamper vorn.","Girare e Nod\ndi dirigere la vostra\nLamper avanti.","Gire y Nod\npara dirigir su\nLamper adelante."));
            Rows.Add(new G2ULamperTextRow("tutorial_explore_Title","Explore!","开始探险！","Explore!","探検！","Entdecken Sie!","Esplora!","Explora!"));
            Rows.Add(new G2ULamperTextRow("tutorial_explore_Description","Look where you\nwant Lamper to fly!\n","看向你要飞的方向！\n无需倾斜身体","Look in the direction \nyou want to fly!\nNo need to lean or tilt. ","どこを見て\nLamperを飛びたいです！\n","Schauen Sie, wo Sie\nmöchten Lamper zu fliegen!\n","Guarda dove\nvuole Lamper a volare!\n","Mira donde\nquiere Lamper a volar!\n"));
            Rows.Add(new G2ULamperTextRow("tutorial_watchForBiteys","Watch out for Biteys. \nThey can snap & trap you!","小心食人花，\n他们喜欢突然袭击！","Watch out for Biteys. \nThey like to snap!","Biteysに気をつけて。\n彼らはあなたをスナップ＆トラップすることができます！","Watch out für Biteys.\nSie können Snap & trap Sie!","Attenzione per Biteys.\nSi può scattare e trappola!","Cuidado con Biteys.\nEllos pueden romperse y atraparte!"));
            Rows.Add(new G2ULamperTextRow("tutorial_drainLife","You will need to \ncollect Light! \nStart with these!","你需要更多的光！\n这对你会有帮助！","You need more Light! \nThese will help!","あなたがする必要があります。\n光を集めます！\nこれらにスタート！","Sie werden zu müssen,\nsammeln Licht!\nBeginnen Sie mit diesen!","Avrete bisogno di\nraccogliere Luce!\nInizia con questi!","Necesitarás\nrecoger la Luz!\nComience con estos!"));
            Rows.Add(new G2ULamperTextRow("tutorial_collectLight","Collect Sparks \nto charge your Light!","收集这些星火币\n来增加你的能量！","Collect these Sparks \nto charge your Light!","スパークスの収集\nあなたのライトを充電します！","Sammeln Sparks\nzu Ihrem Licht aufladen!","Raccogliere Sparks\nper caricare il tuo Luce!","Recoger Sparks\npara cargar su Luz!"));
            Rows.Add(new G2ULamperTextRow("tutorial_learnDefense","Now you're ready to\nlearn some defense.","是时候学习些\n防御技能了","Now you're ready to\nlearn some defense.","Now you're ready to\nlearn some defense.","Now you're ready to\nlearn some defense.","Now you're ready to\nlearn some defense.","Now you're ready to\nlearn some defense."));
            Rows.Add(new G2ULamperTextRow("tutorial_jewelBoost","Here's some Fireballs! \nTry to Collect All 3!","现在这有些火球！\n试着去收集全部三个！","Here's some Fireballs! \nTry to Collect All 3!","ここではいくつかの火の玉です！\nすべての3を収集してみてください！","Hier ein paar Feuerbälle!\nVersuchen Sie, Sammle alle 3!","Ecco alcune palle di fuoco!\nCercare di raccogliere tutte 3!","He aquí algunas bolas de fuego!\nTrata de recoger todas las 3!"));
            Rows.Add(new G2ULamperTextRow("tutorial_attackBiteys","Fireballs allow you to \nAttack Biteys \nand Get more Sparks!","火球能帮你攻击食人花\n并获取更多的星火币！","Fireballs allow you to \nAttack Biteys \nand Get more Sparks!","Use them to attack Biteys!","Use them to attack Biteys!","Use them to attack Biteys!","Use them to attack Biteys!"));
            Rows.Add(new G2ULamperTextRow("tutorial_tryJewelBoost","\n\nHit any Bitey to Use it!\nThe Fire will Protect you.\nTry to Hit All 3!","用火球去攻击任意一个食人花！\n它产生的火花会保护你\n试着去击中全部三个！","\n\nHit any Bitey to Use it!\nThe Fire will Protect you.\nTry to Hit All 3!","\n\nこれを使用するには、任意のBiteyヒット！\n火はあなたを保護します。\nすべての3をヒットしてみてください！","\n\nHit jede Bitey es zu benutzen!\nDas Feuer wird dich beschützen.\nVersuchen Sie schlug alle 3!","\n\nHit qualsiasi bitey di usarlo!\nIl Fuoco ti proteggerà.\nCercare di colpire tutti 3!","\n\nHit cualquier bitey usarlo!\nEl fuego te protegerá.\nTrate de golpear a todos 3!"));
            Rows.Add(new G2ULamperTextRow("tutorial_anotherSparks","Let's learn a new trick!\nWe'll need lots of Sparks \nfor this. ","现在让我们学一个新技能！\n不过我们需要很多的星火币\n才能使用它","Let's learn a new trick!\nWe'll need lots of Sparks \nfor this. ","Remember, Sparks are life!\nHere's another way to get\nmore.","Remember, Sparks are life!\nHere's another way to get\nmore.","Remember, Sparks are life!\nHere's another way to get\nmore.","Remember, Sparks are life!\nHere's another way to get\nmore."));
            Rows.Add(new G2ULamperTextRow("tutorial_boost","A full charge of Light\ngives you a Rainbow Boost!","当你收集满星火币时\n你会获得一次彩虹加速！","A full charge of Sparks\ngives you a Rainbow Boost!","ライトのフル充電\nあなたの虹のブーストを与えます！","Eine vollständige Ladung des Lichts\ngibt Ihnen einen Regenbogen-Boost!","Una carica completa di Luce\nti dà una spinta arcobaleno!","Una carga completa de la Luz\nle da un impulso del arco iris!"));
            Rows.Add(new G2ULamperTextRow("tutorial_dodgeBiteys","Collect the Sparks!\nYou get 2x in Rainbow Mode! \nBut watch out for Biteys!","要不断收集星火币！\n你会得到双倍能量的彩虹加速！\n不过，你还是要小心食人花！","Collect the Sparks!\nYou get 2x in Rainbow Mode! \nBut still watch out for Biteys!","スパークスを収集！\nあなたは虹モードで2倍ゲット！\nしかしBiteysに注意！","Sammeln Sie die Funken!\nSie erhalten 2x in der Regenbogen-Modus!\nAber achten Sie auf Biteys!","Raccogliere le scintille!\nSi ottiene 2x in modalità Rainbow!\nMa attenzione per Biteys!","Recoge las Sparks!\nUsted obtiene 2 veces en el modo de arco iris!\nPero ten cuidado con Biteys!"));
            Rows.Add(new G2ULamperTextRow("tutorial_staySafe","Stay safe and get \n2x Sparks until your \nRainbow runs out!","注意安全，并在游戏时间\n耗尽前获得双倍的星火币！","Stay safe and get \n2x Sparks until the time \nruns out!","安全な滞在し、取得\n2倍スパークスあなたまで\n虹が出て実行されます！","Bleiben Sie sicher und erhalten\n2x Sparks, bis Ihr\nRegenbogen abläuft!","Cassaforte di soggiorno e ottenere\n2x Sparks fino a quando il\nArcobaleno si esaurisce!","Manténgase seguro y obtener\n2x Sparks hasta que su\nRainbow se acabe!"));
            Rows.Add(new G2ULamperTextRow("tutorial_ohNo","Oh No! A web!\nGrab those Sparks &\nBe Brave!","不好了！有一张网！\n快勇敢抓住那些星火币！","Oh No! A web!\nGrab those Sparks &\nBe Brave!","オーノー！ウェブ！\nこれらのスパークスグラブ＆\nブレイブう！","Oh nein! Ein Web!\nSchnappen Sie sich diese Sparks &\nSei tapfer!","Oh no! Un web!\nAfferrare quei Sparks &\nSii coraggioso!","¡Oh no! Una web!\nCoge esas chispas y\n¡Ser valiente!"));
            Rows.Add(new G2ULamperTextRow("tutorial_phew","We made it!\nObstacles won't hurt you, \nbut it ends your Rainbow Boost.","啊！我们成功啦\n障碍是不会伤害你的\n但它们会终止你的彩虹加速","Phew! We made it.\nObstacles won't hurt you, \nbut it ends your Rainbow Boost.","Phew! We made it.\nYou can hit obstacles, but\nit ends your Rainbow Boost.","Phew! We made it.\nYou can hit obstacles, but\nit ends your Rainbow Boost.","Phew! We made it.\nYou can hit obstacles, but\nit ends your Rainbow Boost.","Phew! We made it.\nYou can hit obstacles, but\nit ends your Rainbow Boost."));
            Rows.Add(new G2ULamperTextRow("tutorial_tryBoostFireball","Let's combine them!\nFirst, get a Fireball.","让我们把技能联合起来使用！\n首先，抓住一个火球","Let's combine them!\nFirst, grab a Fireball.","Let's try this again.\nNow we'll try it with \na Fireball.","Let's try this again.\nNow we'll try it with \na Fireball.","Let's try this again.\nNow we'll try it with \na Fireball.","Let's try this again.\nNow we'll try it with \na Fireball."));
            Rows.Add(new G2ULamperTextRow("tutorial_feelBurn","Now get enough Light to\nRainbow & Fireball blast \nthrough those Biteys!","好的，现在去获取一些星火币\n来干掉这些食人花！","Now get some Sparks \nand blast through those\nBiteys!","Now let those Biteys \nfeel the burn!","Now let those Biteys \nfeel the burn!","Now let those Biteys \nfeel the burn!","Now let those Biteys \nfeel the burn!"));
            Rows.Add(new G2ULamperTextRow("tutorial_greatCombo","What a combo!\nThat's a great way \nto charge your Light!","漂亮的组合击！\n这也是获得到更多星火币\n的一种方式！","What a combo!\nAnd a great way \nto earn more Sparks!","What a combo!\nA great way to earn Sparks!","What a combo!\nA great way to earn Sparks!","What a combo!\nA great way to earn Sparks!","What a combo!\nA great way to earn Sparks!"));
            Rows.Add(new G2ULamperTextRow("tutorial_rescue","Now You're Ready!\nStart your Journey and\nFind your Firefly Friends!","你已经准备好了！\n继续向前去营救\n所有的萤火虫吧！","You're Ready!\nGo Forth &\nRescue All the Fireflies!","You're Ready!\nGo Forth &\nRescue All the Fireflies!","You're Ready!\nGo Forth &\nRescue All the Fireflies!","You're Ready!\nGo Forth &\nRescue All the Fireflies!","You're Ready!\nGo Forth &\nRescue All the Fireflies!"));
            // Index 33; its id keeps the upper-case T of rowIds.Tutorial_BiteyReminder.
            Rows.Add(new G2ULamperTextRow("Tutorial_BiteyReminder","A Bitey got you! \nWatch out for Biteys!","食人花咬到你了！\n要小心食人花！","A Bitey got you! \nWatch out for Biteys!","Biteyはあなたです！\nBiteysには気をつけてください！","Ein Bitey du hast!\nWatch out für Biteys!","Un bitey avete ottenuto!\nAttenzione per Biteys!","Un bitey tienes!\nCuidado con Biteys!"));
            Rows.Add(new G2ULamperTextRow("tutorial_boostReminder","Let's try again!\nCollect 4 or more Sparks\nto activate Rainbow Mode!","让我们再试一遍！\n收集齐四个以上星火币\n来激活彩虹加速！","Let's try again!\nCollect 4 or more Sparks\nto activate Rainbow Mode!","Let's try again!\nCollect 4 or more Sparks\nto activate Fireball Mode!","Let's try again!\nCollect 4 or more Sparks\nto activate Fireball Mode!","Let's try again!\nCollect 4 or more Sparks\nto activate Fireball Mode!","Let's try again!\nCollect 4 or more Sparks\nto activate Fireball Mode!"));
            Rows.Add(new G2ULamperTextRow("tutorial_jewelReminder","Let's try again! \nCollect the Sparks & \na Fireball! ","让我们再试一遍！\n收集这些星火币和火球！","Let's try again! \nCollect the Sparks & \na Fireball! ","もう一度試してみましょう！\nスパークスを収集＆\n火の玉！","Lass es uns erneut versuchen!\nSammeln Sie die Sparks &\nein Feuerball!","Proviamo di nuovo!\nRaccogliere le Sparks &\nuna palla di fuoco!","¡Intentemoslo de nuevo!\nRecoge las Sparks y\nUna bola de fuego!"));
            Rows.Add(new G2ULamperTextRow("tutorial_biteyFireballReminder","Oops, you need a \nfireball to attack!","哎呀,你需要一个火球来反击！","Oops, you need a \nfireball to attack!","Oops, you need a \nfireball to attack!","Oops, you need a \nfireball to attack!","Oops, you need a \nfireball to attack!","Oops, you need a \nfireball to attack!"));
            // Index 37; the remaining rows match the last seven rowIds members in order.
            Rows.Add(new G2ULamperTextRow("MainMenu_UnlockFor","Unlock for:","解锁：","Unlock for:","以下のためにロックを解除：","Entsperren für:","Sblocca per:","Desbloquear para:"));
            Rows.Add(new G2ULamperTextRow("MainMenu_NotEnoughCoins","You need more Sparks!","你需要更多的星火币！","You need more Sparks!","あなたはより多くの火花を必要とします！","Sie brauchen mehr Sparks!","Hai bisogno di più Sparks!","Usted necesita más Sparks!"));
            Rows.Add(new G2ULamperTextRow("Death_Header","Lights Out!","你的光亮耗尽了！","Lights Out!","Lights Out!","Lights Out!","Lights Out!","Lights Out!"));
            Rows.Add(new G2ULamperTextRow("TutorialSign_Title","Tutorial","教程","Tutorial","Tutorial","Tutorial","Tutorial","Tutorial"));
            Rows.Add(new G2ULamperTextRow("TutorialSign_Description","Play through the tutorial\nand learn the basics of \nLamperVR!","跟着教程玩一遍\n来学习小灯侠的\n基本技巧！","Play through the tutorial\nand learn the basics of \nLamperVR!","Play through the tutorial and learn\nthe basics of LamperVR!","Play through the tutorial and learn\nthe basics of LamperVR!","Play through the tutorial and learn\nthe basics of LamperVR!","Play through the tutorial and learn\nthe basics of LamperVR!"));
            Rows.Add(new G2ULamperTextRow("ScoreScroll_Title","High Scores","高分榜","High Scores","High Scores","High Scores","High Scores","High Scores"));
            // Index 43, the last row. After this call Rows.Count is 44, the number of rowIds
            // members, so every declared member indexes an existing row.
            Rows.Add(new G2ULamperTextRow("ScoreScroll_Description","Check your best results and\ncompare them with how\nyour friends have done!","查看你的最好成绩\n与你的小伙伴们对比一下\n看他们表现如何！","Check your best results and\ncompare them with how\nyour friends have done!","Check your best results and\ncompare them with how\nyour friends have done!","Check your best results and\ncompare them with how\nyour friends have done!","Check your best results and\ncompare them with how\nyour friends have done!","Check your best results and\ncompare them with how\nyour friends have done!"));
        }        
    
        /// <summary>
        /// The only way to obtain the table, since the constructor is private.
        /// </summary>
        public static G2ULamperText Instance
        {
            // Reading the holder's field makes sure its static initializer has run, so the first
            // call builds the rows and every later call returns that same object.
            get { return NestedG2ULamperText.instance; }
        }

        /// <summary>
        /// Returns the Google2uRow of the given id.
        /// </summary>
        /// <param name="in_RowString">The id of the row.</param>
        /// <returns>The row with the given id.</returns>
        public IGoogle2uRow GetGenRow( string in_RowString)
        {
            // Stays null if the lookup below throws, so callers have to check the result for null.
            IGoogle2uRow returnVal = null;
            // Only ArgumentException is caught; that is what Enum.Parse throws for input that
            // names no member.
            try
            {
                // Enum.Parse turns a member name into its value, which then indexes Rows; for
                // example "Death_Header" parses to 39 and returns the 40th row added by the
                // constructor. Parsing is case-sensitive, and it also accepts a numeric string
                // such as "5", which returns Rows[5] directly.
                returnVal = Rows[(int) Enum.Parse(typeof(rowIds), in_RowString)];
            }
            catch(ArgumentException)
            {
                // Reached for a name that isn't a member, for an empty string, and for null, since
                // ArgumentNullException derives from ArgumentException. A numeric string outside 0
                // to 43 lands here too, because the list indexer's ArgumentOutOfRangeException is
                // also an ArgumentException; each case logs this message and returns null.
                UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            // Typed as IGoogle2uRow; GetRow(string) performs the same lookup but returns the
            // concrete G2ULamperTextRow.
            return returnVal;
        }

        /// <summary>
        /// Returns the Google2uRow of the given id.
        /// </summary>
        /// <param name="in_RowID">The id of the row.</param>
        /// <returns>The row with the given id.</returns>
        public IGoogle2uRow GetGenRow( rowIds in_RowID )
        {
            // Stays null unless the indexing below succeeds.
            IGoogle2uRow returnVal = null;
            try
            {
                // No parsing here: the enum value is the list position, so rowIds.tutorial_boost
                // (24) returns the 25th row added by the constructor.
                returnVal = Rows[(int) in_RowID];
            }
            catch(System.Collections.Generic.KeyNotFoundException e)
            {
                // Logs the id together with the exception message; the result stays null.
                UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
            }
            // Returned through the IGoogle2uRow type, the same as GetGenRow(string).
            return returnVal;
        }

        /// <summary>
        /// Returns the Google2uRow of the given id.
        /// </summary>
        /// <param name="in_RowID">The id of the row.</param>
        /// <returns>The row with the given id.</returns>
        public G2ULamperTextRow GetRow( rowIds in_RowID )
        {
            // Stays null if the indexing below throws.
            G2ULamperTextRow returnVal = null;
            try
            {
                // Same index rule as GetGenRow(rowIds); for instance rowIds.ScoreScroll_Title has
                // value 42 and yields the second-to-last row.
                returnVal = Rows[(int) in_RowID];
            }
            catch(System.Collections.Generic.KeyNotFoundException e)
            {
                // Logs the id and the exception message, leaving null to be returned.
                UnityEngine.Debug.LogError(in_RowID + " not found: " + e.Message);
            }
            // Unlike GetGenRow, this hands the caller a G2ULamperTextRow directly, so no cast is
            // needed.
            return returnVal;
        }

        /// <summary>
        /// Returns the Google2uRow of the given id.
        /// </summary>
        /// <param name="in_RowString">The id of the row.</param>
        /// <returns>The row with the given id.</returns>
        public G2ULamperTextRow GetRow( string in_RowString)
        {
            // Stays null when the name can't be resolved.
            G2ULamperTextRow returnVal = null;
            try
            {
                // Same parsing as GetGenRow(string): a member name such as "MainMenu_UnlockFor"
                // gives 37 and returns Rows[37], and the name has to match its case exactly.
                returnVal = Rows[(int) Enum.Parse(typeof(rowIds), in_RowString)];
            }
            catch(ArgumentException)
            {
                // Covers unknown, empty and null names as well as numeric strings outside 0 to 43;
                // each one logs and falls through to return null.
                UnityEngine.Debug.LogError(in_RowString + " is not a member of the rowIds enumeration.");
            }
            // Null after a logged failure, otherwise the row stored for that name.
            return returnVal;
        }
    }
}
