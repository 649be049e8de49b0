// 新手对话的配音: sound_id, sound_name, content_speed (毫秒)
public class GameConfig_newbie_talk_sound : GameConfigTable<GameConfig_newbie_talk_sound> {}
