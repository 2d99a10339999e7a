/*
 * Runs the cucumber mask step. It counts cucumbers pasted on the face. Once the cleanser step is
 * done and at least two cucumbers are on, it hides the plant, slides in a tray and has each
 * cucumber prepare for removal to a tray slot. Each removal lowers the count. At zero, the tray
 * slides out and is destroyed, the nozzle shows, mask pasting ends, dragging is re-enabled and the
 * character's eyes open.
 */
using UnityEngine;

public class SpaMaskControl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_CucumberParent;
    [SerializeField]
    private GameObject m_MaskParent;
    private SpaPlantControl m_PlantControl;

    [SerializeField] private SpaTrayView m_TrayPrefab;
    private Transform m_TrayParent;
    private SpaTrayView m_Tray;
    private SpaPasteButton[] m_Cucumbers;

    private void Start()
    {
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
        m_Cucumbers = GetComponentsInChildren<SpaPasteButton>();
        foreach (var cucumber in m_Cucumbers)
        {
            // Both callbacks ignore their argument and only change the shared count.
            cucumber.onPasteFinished = _ =>
            {
                AddCucumber();
                CheckFaceFinished();
            };
            cucumber.onRemoveFinished = _ =>
            {
                RemoveCucumber();
                if (IsCucumberRemoveFinished())
                {
                    ShowNozzel();
                    SpaData.Instance.isPasteMask = false;
                    SpaData.Instance.canDrag = true;
                    SpaData.CharacterControl.SetEyeOpenEnable(true);
                }
            };
        }
        // Found by name in the scene, so an object called "Anchor_Bottom_Tray" must exist when
        // Start runs.
        m_TrayParent = GameObject.Find("Anchor_Bottom_Tray").transform;
    }

    private void OnDestroy()
    {
        if (m_Tray != null)
        {
            Destroy(m_Tray.gameObject);
            m_Tray = null;
        }

        if (m_Cucumbers != null)
        {
            foreach (var cucumber in m_Cucumbers)
            {
                if (cucumber != null)
                {
                    Destroy(cucumber.gameObject);
                }
            }
            m_Cucumbers = null;
        }
    }

    public void ShowNozzel()
    {
        if (m_Tray != null)
        {
            // The tray is destroyed only after its hide slide finishes, and m_Tray is cleared at
            // that point.
            m_Tray.Hide(() =>
            {
                Destroy(m_Tray.gameObject);
                m_Tray = null;
            });
        }
        m_PlantControl.nozzle.Show();
    }


    /// <summary>
    /// Ensures the tray is created at most once in this component's life; nothing here resets it.
    /// </summary>
    bool m_finisehd;

    public void CheckFaceFinished()
    {
        // The cleanser step must be done and at least two cucumbers must be on before the tray
        // appears.
        if (!SpaData.Instance.IsCleaserFinished())
        {
            return;
        }

        if (!IsCucumberAddFinished())
        {
            return;
        }

        if (m_finisehd)
        {
            return;
        }

        m_finisehd = true;
        m_PlantControl.Hide();
        var trayObj = GameObject.Instantiate(m_TrayPrefab.gameObject);
        trayObj.transform.SetParent(m_TrayParent, false);
        // Placed first among its siblings, so it is behind the other children of the anchor.
        trayObj.transform.SetAsFirstSibling();
        m_Tray = trayObj.GetComponent<SpaTrayView>();
        m_Tray.Show(()=>
        {
            // Cucumber i is sent to tray slot i. GetIconPosTrans returns null for indices past the
            // tray's slots.
            for (int i = 0; i < m_Cucumbers.Length; i++)
            {
                m_Cucumbers[i].PrepareRemove(m_Tray.GetIconPosTrans(i));
            }
        });
    }

    private int m_Cucumbercount;
    private void AddCucumber()
    {
        m_Cucumbercount++;
    }

    private void RemoveCucumber()
    {
        m_Cucumbercount--;
    }

    private bool IsCucumberAddFinished()
    {
        // Compares a running count, not distinct cucumbers: two pastes reach the threshold
        // whichever cucumbers they were.
        return m_Cucumbercount >= 2;
    }

    private bool IsCucumberRemoveFinished()
    {
        return m_Cucumbercount <= 0;
    }

    public void HideMask()
    {
        m_MaskParent.gameObject.SetActive(false);
        // After hiding, the mask parent is moved back to local X 0.
        m_MaskParent.transform.SetLocal_X(0);
    }

    public void HideCucumber()
    {
        m_CucumberParent.gameObject.SetActive(false);
    }
}
