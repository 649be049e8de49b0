/*
 * Types four opening lines character by character, with a narrator sound and a panning,
 * smoke-covered background. Awake resolves the four strings through L.@_, clears the labels and
 * starts the background pan, and Update rescales the background whenever the screen size changes.
 * Play runs _Play and keeps IsPlaying true until it ends. Afterwards, unless NewBie.Step is 380, a
 * burn effect covers the screen and the background is hidden.
 */
using UnityEngine;
using System.Collections;

// 新手开始时的序幕
public class NewbieStart_Label : MonoBehaviour {
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    public UILabel label4;

    public string str1;
    public string str2;
    public string str3;
    public string str4;

    public GameObject startBg;

    private string[] contents;

    /// <summary>
    /// These start at 1080×740, so the first Update rescales the background unless the screen is
    /// exactly that size.
    /// </summary>
    int lastWidth = 1080;
    int lastHeight = 740;

    public bool IsPlaying { get; set; }

    void Awake() {
        Scheduler.Call(
            () => {
                contents = new string[] {
                    L.@_(str1),
                    L.@_(str2),
                    L.@_(str3),
                    L.@_(str4)
                };
                Clear();
                IsPlaying = false;
                if (startBg != null) {
                    EffectHintTool.Get(startBg).AttachEffect("EffectPrefabs/ep_ef_smoke", startBg.transform.parent);
                    Coroutine.DispatchService(_PictureMoving(startBg), gameObject);
                }
            }
        );
    }

    void Update() {
        Scheduler.Call(
            () => {
                if (startBg != null) {
                    if (lastWidth != Screen.width || lastHeight != Screen.height) {
                        // Oversizes the background by 210 and 85: at 1280×720 the scale becomes
                        // 1490×805.
                        startBg.transform.localScale = new Vector3(Screen.width + 210, Screen.height + 85, 1);
                        lastWidth = Screen.width;
                        lastHeight = Screen.height;
                    }
                }
            }
        );
    }

    public void Play() {
        Coroutine.DispatchService(
            _Play(),
            gameObject,
            () => {
                IsPlaying = false;
            }
        );
    }

    public void Clear() {
        UILabel[] labels = new UILabel[] { label1, label2, label3, label4 };
        // _Play appends characters to label.text, so the text must be emptied first or old text
        // would stay in front.
        foreach (UILabel label in labels)
            label.text = string.Empty;
    }

    private IEnumerator _Play() {
        // Step 380 uses sound id 1002 and every other step uses 1001. Without a table row, the
        // narrator stays empty and the pause after each line stays 500.
        int soundId = NewBie.Step == 380 ? 1002 : 1001;
        string narrator = string.Empty;
        float speed = 500f;
        IRow row = GameConfig_newbie_talk_sound.instance.FindByKey("sound_id", soundId);
        if (row != null) {
            narrator = row.Query<string>("sound_name");
            speed = row.Query<int>("content_speed") * 1f;
        }
        IsPlaying = true;
        try {
            yield return new WaitForMSeconds((float)100 * 10f);
            SoundPlay.Play(narrator, false, false);
            UILabel[] labels = new UILabel[] { label1, label2, label3, label4 };
            for (int i = 0; i < labels.Length; i++) {
                UILabel label = labels[i];
                // Each character is followed by a 100 wait, and each full line by a wait of the
                // row's content_speed. A 20-character line therefore takes 2000 plus that pause.
                for (int j = 0; j < contents[i].Length; j++) {
                    label.text += contents[i][j];
                    yield return new WaitForMSeconds((float)10 * 10f);
                }

                yield return new WaitForMSeconds(speed);
            }
        } finally {
            IsPlaying = false;
            // Runs inside finally, after the typing loop, so IsPlaying is already false when the
            // fire effect starts.
            if (NewBie.Step != 380) {
                Coroutine.DispatchService(
                    _ShowFireEffect(),
                    gameObject);
            }
        }
    }

    private IEnumerator _ShowFireEffect() {
        EffectHintTool.Get(gameObject).AttachEffect("EffectPrefabs/ep_ef_burn", gameObject.transform);
        GameObject effectOb = EffectHintTool.Get(gameObject).effectOb;
        // Scales the burn effect to the screen: 1280×720 gives about 142.2 on x and 120 on y.
        if (effectOb != null)
            effectOb.transform.localScale = new Vector3(Screen.width / 9f, Screen.height / 6f, 100);

        yield return new WaitForMSeconds((float)150 * 10f);

        if (startBg != null) {
            startBg.gameObject.SetActive(false);
            EffectHintTool.Get(startBg).DetachEffect();
            Clear();
        }
    }

    private IEnumerator _PictureMoving(GameObject startBg) {
        if (startBg == null) yield break;
        float speed = 10;
        float start = 0;
        Vector3 pos = startBg.transform.localPosition;
        while (start < speed) {
            // speed × 0.1 is 1, so start grows by the current frame's deltaTime on each pass. The
            // loop ends once start reaches 10, leaving the background about 160 (10 × 16) left of
            // its starting x.
            start += Time.deltaTime * speed * 0.1f;
            float inc = start * 16;
            startBg.transform.localPosition = new Vector3(pos.x - inc, pos.y, pos.z);
            yield return new WaitForMSeconds(100);
        }
    }
}
