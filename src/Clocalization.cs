/*
 * Supplies the app's interface strings and the counted-noun word forms in English or Russian.
 * Awake picks the language once from the device's system language and stores it in a static field.
 * The static GetLocalizationText then reads aTranslate by array position and returns the column
 * for that language. GetDeclensionType works apart from that field: on every call it reads the
 * system language again, cuts the count down to the digits that Russian grammar looks at, and
 * picks one of three forms from the translation table. Both lookups are static, so callers need no
 * instance, but GetLocalizationText only returns Russian once Awake has run.
 */
using UnityEngine;

/// <summary>
/// Unity calls Awake only on an instance of this component that sits on a loaded GameObject. Until
/// one does, the static language keeps its default value, so GetLocalizationText returns English
/// strings.
/// </summary>
public class Clocalization : MonoBehaviour {

    /// <summary>
    /// The member values double as column indexes: English is 0 and Russian is 1. This matches the
    /// order of the strings inside every CTranslate entry and the first index of translation.
    /// Adding a language means adding a string at the same position in every entry, plus a block at
    /// the same position in translation.
    /// </summary>
    private enum ELanguage{
        English,
        Russian
    }

    /// <summary>
    /// This is static, so every caller of GetLocalizationText sees one shared language. Only Awake
    /// writes it. Before Awake runs it holds the enum default, English (0).
    /// </summary>
    private static ELanguage language;

    /// <summary>
    /// This is the middle index of translation. Each member's numeric value selects one word block,
    /// so the order here must match the order of the word blocks in both language blocks: minutes,
    /// hours, chips, games. Reordering or inserting a member without moving the blocks the same way
    /// returns the wrong word.
    /// </summary>
    public enum eDeclensionTextType{
        e_Decl_Minutes,
        e_Decl_Hours,
        e_Decl_Chips,
        e_Decl_Games
    }

    /// <summary>
    /// The names follow the three Russian forms, but only their order matters here. 0 is the "many"
    /// form (фишек), 1 is the "one" form (фишка) and 2 is the "few" form (фишки). This matches the
    /// column order inside each language block.
    /// </summary>
    public enum eDeclensionType{
        e_Decl_Fishek,
        e_Decl_Fishka,
        e_Decl_Fishki
    }

    /// <summary>
    /// Indexed as [language, word, form], so every block must keep the same shape: 2 languages by 4
    /// words by 3 forms. Both blocks order their columns many, one, few, so the English singular
    /// is in column 1.
    /// </summary>
    private static string[,,] translation = new string[,,] {
        {
            {// declension type minute
                "minutes",
                "minute",
                "minutes"
            },
            {
                "hours",
                "hour",
                "hours"
            },
			{
				"chips",
				"chip",
				"chips"
			},
			{
				"games",
				"game",
				"games"
			}
        },
        {
            {//minutes
                "минут",
                "минута",
                "минуты"
            },
            {
                "часов",
                "час",
                "часа"
            },
			{
				"фишек",
				"фишка",
				"фишки"
			},
				{
				"игр",
				"игра",
				"игры"
				}
        }
    };

    /// <summary>
    /// Holds one localized string. GetLocalizationText finds an entry by its position in
    /// aTranslate, not by idText, so idText only agrees with the lookup while it equals the entry's
    /// index.
    /// </summary>
    private class CTranslate{
        /// <summary>
        /// This is the id the entry was written under. Every entry in aTranslate uses its own index
        /// here, from 0 upward.
        /// </summary>
        public uint idText;
        /// <summary>
        /// Holds one string per language, indexed by (int)ELanguage. Each entry in aTranslate
        /// carries exactly two strings, English then Russian. A few keep the same text in both
        /// slots, such as ids 50 and 51.
        /// </summary>
        public string[] translate;

        /// <summary>
        /// Stores the given array reference as is. The array needs at least two elements; with only
        /// one, a Russian lookup through GetLocalizationText throws IndexOutOfRangeException.
        /// </summary>
        public CTranslate (uint _idText, string[] _translate){
            idText = _idText;
            translate = _translate;
        }
    }

    /// <summary>
    /// An id is the index into this array, and the ids run from 0 to 281 without gaps, so index and
    /// idText agree. Inserting or removing an entry in the middle would shift every later id by one
    /// and make callers show the wrong text, so new strings belong at the end with the next number.
    /// Several ids carry the same text, for example 41 and 95 ("Rooms") or 69 and 60 ("Change").
    /// They remain separate keys. Some strings keep a leading or trailing space, such as 19, 221
    /// and 244, which matters when callers glue a value onto them.
    /// </summary>
    private static CTranslate[] aTranslate = new CTranslate[]{
        new CTranslate(0, new string[]{"Loading",  "Идет загрузка"}),
        new CTranslate(1, new string[]{"Skip", "Пропустить"}),
        new CTranslate(2, new string[]{"Phone number", "Номер телефона"}),
        new CTranslate(3, new string[]{"Password", "Пароль"}),
        new CTranslate(4, new string[]{"Forgot password?", "Забыли пароль?"}),
        new CTranslate(5, new string[]{"Log in", "Войти"}),
        new CTranslate(6, new string[]{"Sign up", "Зарегистрироваться"}),
        new CTranslate(7, new string[]{"Restore account", "Восстановить аккаунт"}),
        new CTranslate(8, new string[]{"Registration", "Регистрация"}),
        new CTranslate(9, new string[]{"Nickname", "Никнейм"}),
        new CTranslate(10, new string[]{"Country", "Страна"}),
        new CTranslate(11, new string[]{"Back", "Назад"}),
        new CTranslate(12, new string[]{"Next", "Дальше"}),
        new CTranslate(13, new string[]{"To continue, you need to\nregister your phone", "Для продолжения необходимо\nзарегистрировать ваш номер телефона"}),
        new CTranslate(14, new string[]{"Example +7 701 77 88 99", "Пример +7 701 77 88 99"}),
        new CTranslate(15, new string[]{"Send me code", "Отправить код"}),
        new CTranslate(16, new string[]{"Code sent", "Код отправлен"}),
        new CTranslate(17, new string[]{"SMS code", "СМС код"}),
        new CTranslate(18, new string[]{"To confirm the number pleaseenter the confirmation code", "Для подтверждения номера, пожалуйста введите код"}),
        new CTranslate(19, new string[]{"Send SMS-code again - in ", "Выслать смс код повторно через "}),
        new CTranslate(20, new string[]{"Verify", "Подтвердить"}),
        new CTranslate(21, new string[]{"Number verified", "Номер подтвержден"}),
        new CTranslate(22, new string[]{"To continue, you need\nto come up with a password", "Для продолжения необходимо\nпридумать пароль"}),
        new CTranslate(23, new string[]{"Repeat password", "Повторить пароль"}),
        new CTranslate(24, new string[]{"Password should be not less than 6 digits.\nIt's needed for further access to application.", "Пароль должен состоять из не менее 6 символов.\nОн необходим для дальнейшего доступа в приложение."}),
        new CTranslate(25, new string[]{"Done", "Готово"}),
        new CTranslate(26, new string[]{"Agreement", "Соглашение\nПубличной Оферты"}),
        new CTranslate(27, new string[]{"I agree to the terms of use", "Я согласен с условиями"}),
        new CTranslate(28, new string[]{"Finish registration", "Завершить регистрацию"}),
        new CTranslate(29, new string[]{"You have been\nSUCCESSFULLY REGISTERED", "Ваша регистрация\nУСПЕШНО ЗАВЕРШЕНА"}),
        new CTranslate(30, new string[]{"Password recovery", "Восстановление пароля"}),
        new CTranslate(31, new string[]{"Registered Phone Number", "Зарегистрированный телефонный номер"}),
        new CTranslate(32, new string[]{"For example", "Например"}),
        new CTranslate(33, new string[]{"Resend code it will be possible in ", "Выслать код повторно. Будет доступно через "}),
        new CTranslate(34, new string[]{"Enter the received code by SMS message", "Введите полученный смс код"}),
        new CTranslate(35, new string[]{"Enter a new password", "Введите новый пароль"}),
        new CTranslate(36, new string[]{"Update password", "Обновить пароль"}),
        new CTranslate(37, new string[]{"Password updated", "Пароль обновлен"}),
        new CTranslate(38, new string[]{"Players profile", "Профиль игрока"}),
        new CTranslate(39, new string[]{"Notifications", "Уведомления"}),
        new CTranslate(40, new string[]{"News feed", "Лента новостей"}),
        new CTranslate(41, new string[]{"Rooms", "Комнаты"}),
        new CTranslate(42, new string[]{"Settings", "Настройки"}),
        new CTranslate(43, new string[]{"Help", "Помощь"}),
        new CTranslate(44, new string[]{"Exit", "Выход"}),
        new CTranslate(45, new string[]{"ONLINE", "ОНЛАЙН"}),
        new CTranslate(46, new string[]{"Edit profile", "Редактировать"}),
        new CTranslate(47, new string[]{"games", "игры"}),
        new CTranslate(48, new string[]{"hours", "часы"}),
        new CTranslate(49, new string[]{"High priority", "Высокий приоритет"}),
        new CTranslate(50, new string[]{"HONORED", "HONORED"}),
        new CTranslate(51, new string[]{"No advert", "No advert"}),
        new CTranslate(52, new string[]{"Followers", "Подписчики"}),
        new CTranslate(53, new string[]{"Friends", "Друзья"}),
        new CTranslate(54, new string[]{"Following", "Подписки"}),
        new CTranslate(55, new string[]{"About me", "Обо мне"}),
        new CTranslate(56, new string[]{"Read more", "Читать полностью"}),
        new CTranslate(57, new string[]{"Cards design", "Дизайн карт"}),
        new CTranslate(58, new string[]{"Reload", "Перезагрузить"}),
        new CTranslate(59, new string[]{"Delete", "Удалить"}),
        new CTranslate(60, new string[]{"Change", "Изменить"}),
        new CTranslate(61, new string[]{"card design", "дизайн карт"}),
        new CTranslate(62, new string[]{"Invite to game", "Пригласить в игру"}),
        new CTranslate(63, new string[]{"Send message", "Отправить сообщение"}),
        new CTranslate(64, new string[]{"Add to friends", "Добавить в друзья"}),
        new CTranslate(65, new string[]{"Follow", "Подписаться"}),
        new CTranslate(66, new string[]{"Options", "Опции"}),
        new CTranslate(67, new string[]{"Wallet", "Кошелек"}),
        new CTranslate(68, new string[]{"Connected card", "Присоединенная карта"}),
        new CTranslate(69, new string[]{"Change", "Изменить"}),
        new CTranslate(70, new string[]{"Payment information", "Платежная информация"}),
        new CTranslate(71, new string[]{"Payment method", "Платежный способ"}),
        new CTranslate(72, new string[]{"Cardholder name", "Имя картодержателя"}),
        new CTranslate(73, new string[]{"Card number (16 digits)", "Номер карты (16 знаков)"}),
        new CTranslate(74, new string[]{"Exp. date", "Срок истечения"}),
        new CTranslate(75, new string[]{"Remove card", "Удалить карту"}),
        new CTranslate(76, new string[]{"If you remove the card, you will not be able to play games", "При удалении карты, вы не сможете участвовать в играх"}),
        new CTranslate(77, new string[]{"Card confirm", "Подтверждение карты"}),
        new CTranslate(78, new string[]{"athorization", "авторизация"}),
        new CTranslate(79, new string[]{"One-time sms password", "Одноразовый смс-пароль"}),
        new CTranslate(80, new string[]{"Continue", "Продолжить"}),
        new CTranslate(81, new string[]{"Invite friend", "Пригласить друга"}),
        new CTranslate(82, new string[]{"Invitation language", "Язык приглашения"}),
        new CTranslate(83, new string[]{"Send invite", "Отправить приглашение"}),
        new CTranslate(84, new string[]{"Cancel", "Отмена"}),
        new CTranslate(85, new string[]{"Your invite SUCCESSFULLY SENT", "Ваше приглашение успешно отправлено"}),
		new CTranslate(86, new string[]{"Game", "Игровые"}),
		new CTranslate(87, new string[]{"All", "Все"}),
		new CTranslate(88, new string[]{"System", "Системные"}),
		new CTranslate(89, new string[]{"Game over. You win!", "Игра окончена. Вы выиграли!"}),
		new CTranslate(90, new string[]{"1 new message received from", "1 новое сообщение от"}),
		new CTranslate(91, new string[]{"Invitation to game from", "Пришло приглашение в игру от"}),
		new CTranslate(92, new string[]{"New version of game released", "Вышла новая версия игры"}),
		new CTranslate(93, new string[]{"Wallet refill by", "Кошелек пополнен на"}),
		new CTranslate(94, new string[]{"Game over. You lost", "Игра окончена. Вы проиграли"}),
		new CTranslate(95, new string[]{"Rooms", "Комнаты"}),
		new CTranslate(96, new string[]{"You don’t have 500 more tenge to participate in this VIP game", "У вас не хватает 500 тенге для участия в этой VIP игре"}),
		new CTranslate(97, new string[]{"Fillup wallet", "Пополнить кошелек"}),
		new CTranslate(98, new string[]{"Okay", "ОК"}),
		new CTranslate(99, new string[]{"PRIVATE", "ЗАКРЫТАЯ"}),
		new CTranslate(100, new string[]{"OPENED", "ОТКРЫТАЯ"}),

		new CTranslate(101, new string[]{"With", "С"}),
		new CTranslate(102, new string[]{"Without", "Без"}),
		new CTranslate(103, new string[]{"Number of players", "Количество игроков"}),
		new CTranslate(104, new string[]{"players", "игроков"}),
		new CTranslate(105, new string[]{"Game suits", "Масть игры"}),
		new CTranslate(106, new string[]{"Minimum bet", "Минимальная ставка"}),
		new CTranslate(107, new string[]{"Enter number", "Выберите значение"}),
		new CTranslate(108, new string[]{"Room type", "Тип комнаты"}),
		new CTranslate(109, new string[]{"Maximum bet", "Максимальная ставка"}),
		new CTranslate(110, new string[]{"Name of game", "Название игры"}),

		new CTranslate(111, new string[]{"Create game", "Создать игру"}),
		new CTranslate(112, new string[]{"Sent you invitation to room", "Отправил вам приглашение в игру"}),
		new CTranslate(113, new string[]{"Join game", "Присоединиться"}),
		new CTranslate(114, new string[]{"No, thanks", "Нет, спасибо"}),
		new CTranslate(115, new string[]{"YOU TRYING TO ENTER\nTHE CLOSED ROOM", "ВЫ СОБИРАЕТЕСЬ ВОЙТИ\nВ ЗАКРЫТУЮ КОМНАТУ"}),
		new CTranslate(116, new string[]{"Enter password", "Введите пароль"}),
		new CTranslate(117, new string[]{"HOW MANY CHIPS YOU\nPLAN TO USE IN THIS GAME?", "Сколько фишек вы хотите\nиспользовать в этой игре?"}),
		new CTranslate(118, new string[]{"Minimum chips", "Минимальное количество фишек"}),
		new CTranslate(119, new string[]{"Recommended chips", "Рекоммендуемое количество фишек"}),
		new CTranslate(120, new string[]{"ENTER AMOUNT", "ВВЕДИТЕ КОЛИЧЕСТВО"}),

		new CTranslate(121, new string[]{"EXPORT & PLAY", "ВВЕСТИ И ИГРАТЬ"}),
		new CTranslate(122, new string[]{"HOW MUCH CHIPS YOU\nWANT TO ADD?", "СКОЛЬКО ФИШЕК ВЫ ХОТИТЕ ДОБАВИТЬ?"}),
		new CTranslate(123, new string[]{"To part", "Внести"}),
		new CTranslate(124, new string[]{"Play", "Играть"}),
		new CTranslate(125, new string[]{"Timer", "Таймер"}),
		new CTranslate(126, new string[]{"remaining to play", "осталось до игры"}),
		new CTranslate(127, new string[]{"Options", "Опции"}),
		new CTranslate(128, new string[]{"Exit game", "Выход"}),
		new CTranslate(129, new string[]{"Blind", "Втемную"}),
		new CTranslate(130, new string[]{"Blind bet", "Ставка в темную"}),
		new CTranslate(131, new string[]{"Maximum", "Максимум"}),

		new CTranslate(132, new string[]{"SET BET", "Сделать ставку"}),
		new CTranslate(133, new string[]{"PASS", "Пропустить"}),
		new CTranslate(134, new string[]{"Call to Azi", "Вызов на Ази"}),
		new CTranslate(135, new string[]{"Your turn", "Ваш ход"}),
		new CTranslate(136, new string[]{"Hurry up", "Быстрее"}),
		new CTranslate(137, new string[]{"RAISE", "Поднять"}),
		new CTranslate(138, new string[]{"CALL", "Уровнять"}),
		new CTranslate(139, new string[]{"YES", "ДА"}),
		new CTranslate(140, new string[]{"NO", "НЕТ"}),
		new CTranslate(141, new string[]{"Your bet", "Ваша ставка"}),

		new CTranslate(142, new string[]{"Winner", "Победитель"}),
		new CTranslate(143, new string[]{"Top bet", "Высшая ставка"}),
		new CTranslate(144, new string[]{"Are you sure?", "Вы уверены?"}),
		new CTranslate(145, new string[]{"Swype up", "Сдвинуть колоду"}),
		new CTranslate(146, new string[]{"Do you want to proceed\nto the list of the rooms?", "Хотите возвратиться\nв список комнат?"}),
		new CTranslate(147, new string[]{"Game\nover", "Игра\nокончена"}),
		new CTranslate(148, new string[]{"You lose", "Вы проиграли"}),
		new CTranslate(149, new string[]{"Continue", "Продолжить"}),
        new CTranslate(150, new string[]{"You\nwin", "Вы\nвыиграли"}),
		new CTranslate(151, new string[]{"Push notices", "Уведомления"}),
		new CTranslate(152, new string[]{"Music", "Музыка"}),
		new CTranslate(153, new string[]{"Sounds", "Звуки"}),
		new CTranslate(154, new string[]{"Fill up money", "Пополнить баланс"}),
		new CTranslate(155, new string[]{"Invite friend", "Пригласить друга"}),
		new CTranslate(156, new string[]{"Information", "Информация"}),
		new CTranslate(157, new string[]{"Resume game", "Вернуться в игру"}),
		new CTranslate(158, new string[]{"Azi", "Ази"}),
		new CTranslate(159, new string[]{"Game rules", "Правила игры"}),
		new CTranslate(160, new string[]{"Agreement", "Соглашение"}),
		new CTranslate(161, new string[]{"Introduction", "Введение"}),
		new CTranslate(162, new string[]{"Main rules", "Основные правила"}),
		new CTranslate(163, new string[]{"Help", "Помощь"}),
		new CTranslate(164, new string[]{"Request for application support", "Запрос в поддержку"}),

		new CTranslate(165, new string[]{"Is this your question?", "Это ваш вопрос?"}),
		new CTranslate(166, new string[]{"Game rules", "Правила игры"}),
		new CTranslate(167, new string[]{"First steps", "Первые шаги"}),
		new CTranslate(168, new string[]{"General questions", "Основные вопросы"}),
		new CTranslate(169, new string[]{"Payment", "Оплата"}),
		new CTranslate(170, new string[]{"Account", "Аккаунт"}),
		new CTranslate(171, new string[]{"Application functional", "Функционал приложения"}),
		new CTranslate(172, new string[]{"Game options", "Опции игры"}),
		new CTranslate(173, new string[]{"There is no solution", "Здесь нет решения"}),
		new CTranslate(174, new string[]{"Search", "Поиск"}),
		new CTranslate(175, new string[]{"How to get Azi coins", "Как получить монеты Ази"}),

		new CTranslate(176, new string[]{"How i can invite to game", "Как пригласить в игру"}),
		new CTranslate(177, new string[]{"How to exit game", "Как выйти из игры"}),
		new CTranslate(178, new string[]{"How i can fill up my wallet", "Как пополнить счет"}),
		new CTranslate(179, new string[]{"How to write message to player", "Как написать сообщение другому игроку"}),
		new CTranslate(180, new string[]{"How I must play to win any game", "Как играть, чтобы получить выигрыш"}),
		new CTranslate(181, new string[]{"Describe the problem", "Опишите проблему"}),
		new CTranslate(182, new string[]{"Write text here", "Введите текст здесь"}),
		new CTranslate(183, new string[]{"Have you already read the FAQ?", "Вы уже ознакомились с\nчасто задаваемыми вопросами?"}),
		new CTranslate(184, new string[]{"Add screenshot", "Добавить снимок экрана"}),
		new CTranslate(185, new string[]{"Not necessary", "Не обязательное действие"}),
		new CTranslate(186, new string[]{"Send", "Отправить"}),

		new CTranslate(187, new string[]{"Thank you for contacting us!\nOur support team will give you an answer\nin the near future.", "Спасибо за обращение!\nНаша служба поддержки ответит вам\nв ближайшее время."}),
		new CTranslate(188, new string[]{"Yours faithfully,\nAZI Online service", "Искренне ваша,\nслужба поддержки Ази Онлайн"}),
		new CTranslate(189, new string[]{"Done", "Готово"}),
		new CTranslate(190, new string[]{"Follow request from", "Запрос на подписку"}),
		new CTranslate(191, new string[]{"Accept", "Принять"}),
		new CTranslate(192, new string[]{"Deny", "Отказать"}),
		new CTranslate(193, new string[]{"Add to friends", "Добавить в друзья"}),
		new CTranslate(194, new string[]{"Delete", "Удалить"}),
		new CTranslate(195, new string[]{"Friend requests from", "Запросы в друзья от"}),
		new CTranslate(196, new string[]{"Following players", "Подписки"}),

		new CTranslate(197, new string[]{"Settings", "Настройки"}),
		new CTranslate(198, new string[]{"Account settings", "Настройки аккаунта"}),
		new CTranslate(199, new string[]{"Application settings", "Настройки приложения"}),

		new CTranslate(200, new string[]{"Notifications", "Уведомления"}),
		new CTranslate(201, new string[]{"Share with friends", "Поделиться с друзьями"}),
		new CTranslate(202, new string[]{"Log out", "Выход"}),
		new CTranslate(203, new string[]{"Send message", "Отправить сообщение"}),
		new CTranslate(204, new string[]{"Choose from templateor write you own", "Выберите шаблон или напишите свое сообщение"}),
		new CTranslate(205, new string[]{"Replic number one", "Реплика 1"}),
		new CTranslate(206, new string[]{"Write your own text here", "Введите свой текст"}),
		new CTranslate(207, new string[]{"SEND", "ОТПРАВИТЬ"}),
		new CTranslate(208, new string[]{"ROOM", "КОМНАТА"}),
		new CTranslate(209, new string[]{"PASSWORD", "ПАРОЛЬ"}),

		new CTranslate(210, new string[]{"Password is incorrect", "Не корректный пароль"}),
		new CTranslate(211, new string[]{"Incorrect phone number or password. Please try again.", "Неверное введен номер или пароль. Попробуйте заново"}),

		new CTranslate(212, new string[]{"Password short, wrapped", "Слишком короткий пароль"}),
		new CTranslate(213, new string[]{"Incorrect phone number", "Неправильно введен номер"}),
		new CTranslate(214, new string[]{"ENTER PASSWORD", "ВВЕДИТЕ ПАРОЛЬ"}),
		new CTranslate(215, new string[]{"CANCEL", "ОТМЕНА"}),
		new CTranslate(216, new string[]{"Incorrect password", "Неверно введен пароль"}),
		new CTranslate(217, new string[]{"enter nickname", "введите никнэйм"}),
		new CTranslate(218, new string[]{"error code", "ошибочный код"}),
		new CTranslate(219, new string[]{"short password", "слишком короткий пароль"}),
		new CTranslate(220, new string[]{"repeated password incorrect", "ошибочный повторный пароль"}),
		new CTranslate(221, new string[]{" sec.", " сек."}),

		new CTranslate(222, new string[]{"Back to all", "Вернуться к списку комнат"}),
		new CTranslate(223, new string[]{"PASS", "ПАС"}),
		new CTranslate(224, new string[]{"In room", "В комнате"}),
		new CTranslate(225, new string[]{"standoff", "ничья"}),
		new CTranslate(226, new string[]{"GAME OVER", "ИГРА ОКОНЧЕНА"}),
		new CTranslate(227, new string[]{"SWIPE UP", "СДВИНУТЬ"}),

		new CTranslate(228, new string[]{"Choose your country", "Выберете страну"}),
		new CTranslate(229, new string[]{"Have a nice day\nand mood!", "Хорошего дня\nи настроения!"}),
		new CTranslate(230, new string[]{"Loading...", "ЗАГРУЗКА..."}),
		new CTranslate(231, new string[]{"Friends list", "Список друзей"}),
		new CTranslate(232, new string[]{"Buy chips", "Купить фишки"}),
		new CTranslate(233, new string[]{"error message is here, wrapeed", "Некорректно введен смс-код"}),
        new CTranslate(234, new string[]{"minites", "минут"}),
        new CTranslate(235, new string[]{"Room name is incorrect", "Не корректное имя комнаты"}),
        new CTranslate(236, new string[]{"chips", "фишек"}),
        new CTranslate(237, new string[]{"Purchase was not conducted", "Покупка не была совершена."}),
        new CTranslate(238, new string[]{"Purchase confirmation was not received.", "Не было получено подтверждение покупки."}),
        new CTranslate(239, new string[]{"Pass-bet", "Пас-ход"}),
        new CTranslate(240, new string[]{"Two pass-bet", "Два пас-ход"}),
        new CTranslate(241, new string[]{"To continue the game you need to replenish your gaming account at least on", "Для продолжения игры Вам необходимо пополнить свой игровой счёт минимум на "}),
        new CTranslate(242, new string[]{"Blind", "В темную"}),
        new CTranslate(243, new string[]{"Unblind", "В открытую"}),
        new CTranslate(244, new string[]{"You have ", "У Вас "}),
        new CTranslate(245, new string[]{"input about", "расскажите о себе"}),
        new CTranslate(246, new string[]{"Please choose country", "Пожалуйста выберите страну"}),
        new CTranslate(247, new string[]{"At least 3 users must click on the \"Play\" button, after that a countdown timer will appear. If the user for some reason did not have time to press the \"Play\" button, then he will miss the game.", "Для начала игры, как минимум 3 пользователя должны нажать на кнопку \"Играть\", после чего появляется таймер с обратным отсчетом до начала игры. Если пользователь по каким-то причинам не успел нажать на кнопку \"Играть\", то он пропускает данную игру."}),
        new CTranslate(248, new string[]{"Are you sure you want to exit?", "Вы уверены, что хотите покинуть игру?"}),
        new CTranslate(249, new string[]{"Nickname length should be 6 characters at least", "Длина псевдонима должна быть не менее 6 символов"}),
        new CTranslate(250, new string[]{"This nickname belongs to another user", "Никнейм занят другим пользователем"}),
        new CTranslate(251, new string[]{"Do not show this information again.", "Больше не показывать данную информацию."}),
        new CTranslate(252, new string[]{"Buy chips", "Купить фишки"}),
        new CTranslate(253, new string[]{"WARNING!", "ПРЕДУПРЕЖДЕНИЕ!"}),
        new CTranslate(254, new string[]{"Your balance is less than recommended,", "Ваш баланс меньше рекомендуемого,"}),
        new CTranslate(255, new string[]{"Welcome to the game\n\"AZI CLUB ONLINE\"\n\nWe present you 50,000 free chips for registration, which you can use in the game.\n\nEnter the “Player Profile” section in the menu and specify your nickname and add an avatar.\n\nThis information will be visible to your opponents in the games.", "Добро пожаловать в игру\n\"AZI CLUB ONLINE\"\n\nЗа регистрацию мы вам подарили 50,000 фишек, которые вы можете использовать в игре.\n\nПерейдите в \"Профиль игрока\" в меню и укажите ваш никнейм и добавьте аватар.\n\nЭти данные будут видны вашим соперникам в играх."}),
        new CTranslate(256, new string[]{"You can play in any room with a free place.\n\nYou can also create your own room in the game. In order to do this, click on the plus icon in the list of rooms.\n\nYou can create an open room in which everyone can play, or a closed one, where only those players whom you give the created password can play.\n\nTo find a closed room, use the search in the list of rooms.\n\nDo not forget to enter the exact name of the room. And may the best player win!", "Вы можете играть в любой комнате, где есть место. Также вы можете создать свою комнату для игры.\n\nДля этого надо нажать на иконку плюс в экране списка комнат.\n\nВы можете создать открытую комнату, в которой могут играть все желающие, и закрытую, в которой смогут играть только те игроки, которым вы дадите созданный пароль.\n\nЧтобы найти закрытую комнату, в списке воспользуйтесь поиском.\n\nНе забудьте ввести точное название. И пусть победит сильнейший!"}),
        new CTranslate(257, new string[]{"To start the game, at least 3 users must click the Play button, after which a countdown timer will appear.\n\nIf for some reason you do not have time to click on the \"Play\" button, you will miss this game.", "Чтобы начать игру, минимум 3 пользователя должны нажать кнопку «Играть», после чего появится таймер с обратным отсчетом до начала игры.\n\nЕсли вы по каким-то причинам не успеете нажать на кнопку «Играть», вы пропустите эту игру."}),
        new CTranslate(258, new string[]{"On the left of the gaming table there is a trump card and bank of the game.\n\nIn the upper right corner, between the nickname and avatar - the number of your gaming chips.\n\nWhen you click on the message icon, you can send selected remarks to the chat; They will be seen by the other players at the gaming table.", "На игровом столе слева находится козырная карта и банк игры.\n\nВ верхнем правом углу, между никнеймом и аватаром - количество ваших игровых фишек.\n\nПри нажатии на иконку сообщения, вы можете отправлять выбранные реплики в чат; Их будут видеть другие игроки за игровым столом."}),
        new CTranslate(259, new string[]{"The course of the game begins with the player who offered the highest bid.\n\nThe remaining players make turns alternately clockwise.\n\nThe winner of the game is the player who received two bribes or the last one left in the game.\n\nWe wish you good luck!", "Ход игры начинает игрок, предложивший наибольшую ставку.\n\nОстальные игроки делают ходы поочередно по часовой стрелке.\n\nПобедителем игры признается игрок, получивший две взятки или последний оставшийся в игре.\n\nЖелаем удачной игры!"}),
        new CTranslate(260, new string[]{"password", "паролем"}),
        new CTranslate(261, new string[]{"password", "пароля"}),

        new CTranslate(262, new string[]{"Please enter the phone number", "Необходимо ввести номер телефона"}),
        new CTranslate(263, new string[]{"Incorrect phone number", "Неверно введен номер телефона"}),
        new CTranslate(264, new string[]{"Please enter password", "Необходимо ввести пароль"}),
        new CTranslate(265, new string[]{"Incorrect password", "Неверно введен пароль"}),
        new CTranslate(266, new string[]{"Please enter the phone number", "Введите номер телефона"}),
        new CTranslate(267, new string[]{"Too short phone number. Plase try again", "Слишком короткий номер телефона. Попробуйте заново"}),
        new CTranslate(268, new string[]{"Please enter sms code", "Введите sms код"}),
        new CTranslate(269, new string[]{"Incorrect sms code. Please try again", "Неверно введен sms код. Попробуйте заново"}),
        new CTranslate(270, new string[]{"Please enter password", "Введите пароль"}),
        new CTranslate(271, new string[]{"Password must be at least 6 symbols long", "Пароль должен быть не менее 6 символов."}),
        new CTranslate(272, new string[]{"Entered passwords do not match. Please try again", "Пароли отличаются. Попробуйте еще раз"}),
        new CTranslate(273, new string[]{"Please choose country code", "Необходимо выбрать код страны"}),
        new CTranslate(274, new string[]{"Nickname should be not less than 4 symbols", "Никнейм должен быть не менее 4 символов"}),
        new CTranslate(275, new string[]{"Please choose country", "Пожалуйста выберите страну"}),
        new CTranslate(276, new string[]{"This number already exists. Please enter another one", "Номер уже зарегистрирован. Введите другой"}),
        new CTranslate(277, new string[]{"Please enter sms code", "Пожалуйста введите sms код"}),
        new CTranslate(278, new string[]{"Password must be at least 6 symbols long", "Пароль должен быть не менее 6 символов."}),
        new CTranslate(279, new string[]{"Please fill all the fields", "Пожалуйста заполните все поля"}),
        new CTranslate(280, new string[]{"This name of the room already exists", "Название комнаты уже существует"}),
        new CTranslate(281, new string[]{"Insufficient amount of chips to make a bid", "У вас недостаточное количество фишек, для продолжения игры."})
    };


	// Use this for initialization
	void Awake() {

		// Only SystemLanguage.Russian selects the Russian column. Every other value, including
		// other languages written in Cyrillic, falls to English. The choice is cached in language
		// and not re-read later, so a change of system language only shows up after Awake runs
		// again.
		switch (Application.systemLanguage) {
			case SystemLanguage.Russian:
				language = ELanguage.Russian;
				break;
			default:
				language = ELanguage.English;
				break;
		}
	}

	void Start () {
		
	}

    /// <summary>
    /// Returns the string for id in the cached language, and does not recompute it. The id indexes
    /// aTranslate directly, so valid ids are 0 to 281. A larger id throws IndexOutOfRangeException
    /// rather than returning a fallback. Example: with language set to Russian, id 5 returns
    /// aTranslate[5].translate[1], which is "Войти"; with English it returns "Log in".
    /// </summary>
    public static string GetLocalizationText(uint id){

        // The cast turns the enum into its column number, 0 for English and 1 for Russian,
        // matching the order of the strings in every entry.
        return aTranslate[id].translate[(int)language];
    }

    /// <summary>
    /// Returns only the word that fits a count, for example "минуты" for 22 minutes in Russian; the
    /// caller supplies the number itself. The count is first reduced to its last two digits, then
    /// to its last digit if it is still above 19. Russian rules are then applied: 0 and 5 to 20
    /// take the many form, 2 to 4 the few form, and 1 the one form. English goes through the same
    /// steps, but its table repeats the plural in the many and few columns, so only counts that
    /// reduce to 1 get the singular.
    /// </summary>
    public static string GetDeclensionType(int number, eDeclensionTextType declTextType){

		// The system language is read again here instead of using the cached language, so this
		// method gives a localized word even if Awake has not run. The initial Russian value is
		// always replaced by one of the two switch branches.
		int languageNumber = (int)ELanguage.Russian;
		switch (Application.systemLanguage) {
		case SystemLanguage.Russian:
			languageNumber = (int)ELanguage.Russian;
			break;
		default:
			languageNumber = (int)ELanguage.English;
			break;
		}

        // Only the last two digits decide the form, so counts of 100 or more are cut down through
        // their decimal string. Example: 1234 becomes "34", then 34. 101 becomes "01", which
        // Convert.ToInt32 reads as 1. 1000 becomes "00", which is 0.
        if(number > 99){
            // Any number above 99 has at least three decimal digits, so Length - 2 is at least 1
            // and the substring always holds exactly two digits.
            string strNumber = number.ToString();
            number = System.Convert.ToInt32(strNumber.Substring(strNumber.Length - 2, 2));
        }

        // From 20 upward only the last digit matters. 11 to 19 are kept whole because Russian uses
        // the many form for all of them, not the forms for their last digit. Integer division
        // drops the units, so 34 - (34 / 10) * 10 = 34 - 30 = 4, and 20 becomes 0.
        if(number > 19){
            number -= (number / 10) * 10;
        }

        // After the two reductions, a non-negative count is between 0 and 19. The values 0 and 5
        // to 19 take the many form, for example 11 gives "фишек" and 1000 (reduced to 0) gives
        // "фишек". The value 20 in the range never matches here, because 20 was already reduced to
        // 0 above.
        if((number >= 5 && number <= 20) || number == 0){
            // Column 0 is the many form. In the English blocks this column holds the plural, so
            // English counts such as 0, 7 or 15 read "minutes".
            return translation[languageNumber, (int)declTextType, (int)eDeclensionType.e_Decl_Fishek];
        } else if(number > 1){
            // The remaining counts above 1 are 2, 3 or 4, which take the few form: 22 reduces to 2
            // and gives "минуты", and 104 reduces to "04", then 4, and gives "часа". What is left
            // after this branch is 1, which takes the one form. For example, 21 and 101 both
            // reduce to 1 and give "игра".
            return translation[languageNumber, (int)declTextType, (int)eDeclensionType.e_Decl_Fishki];
        } else {
            // 1
            return translation[languageNumber, (int)declTextType, (int)eDeclensionType.e_Decl_Fishka];
        }



    }
}
