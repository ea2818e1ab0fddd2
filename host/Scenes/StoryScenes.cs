// The story scenes: the opening (OpeningManager; the clip's events arm the next button and play
// the paper sound), the ending (EndingManager; the clip's event shows the letter with the final
// button) and the credits (CreditManager scrolling the list of people).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterStory()
        {
            UnityEngine.Engine.RegisterScene("OpeingMagicCube", OpeingMagicCube);
            UnityEngine.Engine.RegisterScene("EndingMagicCube", EndingMagicCube);
            UnityEngine.Engine.RegisterScene("CreditScene", CreditScene);
        }

        static void OpeingMagicCube()
        {
            Build.Basics();
            Transform canvas = Canvas();
            OpeningManager opening = Screen<OpeningManager>("OpeningManager", canvas);
            opening.texts = new[] { Build.Text("Story", opening.transform) };
            Buttons(opening.transform, "NextBtn");
            // The black cover the next button fades in, on top of the rest.
            Image cover = Build.Image("FadeOut", opening.transform);
            cover.color = new Color(0, 0, 0, 0);
            opening.images = new[] { cover };
            // The opening clip unfolds the letter, then lets the player go on.
            Animator clip = Build.Add<Animator>(opening.gameObject);
            clip.AddEvent("PlayOpeningSound", 0.5f);
            clip.AddEvent("NextScene", 4f);
        }

        static void EndingMagicCube()
        {
            Build.Basics();
            Transform canvas = Canvas();
            EndingManager ending = Screen<EndingManager>("EndingManager", canvas);
            GameObject letter = Hidden("Letter", ending.transform);
            ending.texts = new[] { Build.Text("Words", letter.transform) };
            Buttons(letter.transform, "FinalBtn");
            Build.Set(ending, "letter", letter);
            // The ending clip calls Ending when the last picture has been shown.
            Build.Add<Animator>(ending.gameObject).AddEvent("Ending", 3f);
        }

        static void CreditScene()
        {
            Build.Basics();
            Transform canvas = Canvas();
            CreditManager credits = Screen<CreditManager>("CreditManager", canvas);
            RectTransform people = (RectTransform)Build.UI("CreditPeople", credits.transform).transform;
            Build.Image("Names", people);
            Build.Set(credits, "creditPeople", people);
        }
    }
}
