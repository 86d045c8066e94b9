/*
 * Runs a 3D trading screen. Each frame it casts a ray from the cursor into button colliders to
 * drive hover and click on Button3d objects. The investment level indexes the parallel arrays
 * investCosts, clientAmounts and maxDataPurchasedPerClient, so each of them needs an entry for
 * every level that gets cycled through. TimeElapse settles one round: it pays the level cost and
 * sells data to the current clients, then GenerateClients replaces those clients with a fresh
 * random batch placed at distinct preset positions.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
namespace LanvoLix
{
    public class DarkWebUI : MonoBehaviour
    {
        public float data;
        public float dataPrice;
        public float money = 1000;
        public GameObject clientPrefab;
        public Transform mainObject;
        public float[] investCosts;
        public int investLevel;
        public List<Client> curClients = new List<Client>();
        public List<string> clientNames = new List<string>();
        public List<float> maxDataPurchasedPerClient = new List<float>();
        public Vector2Int[] clientAmounts;
        public Transform[] positions;

        [Header("UI")]
        public LayerMask buttonLayers;
        public Button3d selectedButton;
        public TMP_Text investButtonText;

        void Start()
        {
            // Starting at -1 lets the following InvestButton call step to level 0, so the label
            // first shows investCosts[0].
            investLevel = -1;
            InvestButton();
        }

        void Update()
        {
            HandleInput();
        }

        public void HandleInput()
        {
            Vector2 mousePosGame = MousePosConverter.main.actualMousePosition;

            // The ray runs from the main camera through the converted cursor position and only
            // hits objects on buttonLayers.
            RaycastHit[] uiAnglesHit = Physics.RaycastAll(Camera.main.ScreenPointToRay(new Vector3(mousePosGame.x, mousePosGame.y)), Mathf.Infinity, buttonLayers);

            Button3d firstButton = null;
            foreach (RaycastHit hit in uiAnglesHit)
            {
                Button3d button = hit.transform.GetComponent<Button3d>();
                // The first Button3d in hit-array order becomes the candidate, and later button
                // hits are not selected.
                if (button != null && firstButton == null)
                {
                    firstButton = button;
                }
                if (firstButton != null && firstButton != selectedButton)
                {
                    if (selectedButton != null)
                        selectedButton.OnUnhover();

                    selectedButton = button;
                    button.OnHover();

                    break;
                }
            }

            // With nothing hit, or no button among the hits, the hovered button is released and
            // the selection is cleared.
            if (uiAnglesHit.Length == 0 || firstButton == null)
            {
                if (selectedButton != null)
                    selectedButton.OnUnhover();
                selectedButton = null;
            }

            // A left or right mouse press clicks whichever button is currently hovered.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                if (selectedButton != null)
                    selectedButton.OnClick();
            }
        }

        public void InvestButton()
        {
            ChangeInvestLevel();
            investButtonText.text = "$" + investCosts[investLevel];
        }

        public void TimeElapse()
        {
            // Example: a level cost of 100 and one client buying 5 units at 12 change money by
            // -100 + 60 and lower data by 5.
            money -= investCosts[investLevel];
            foreach (Client client in curClients)
            {
                data -= client.dataAmount;
                money += client.dataAmount * client.dataPrice;
            }

            GenerateClients();
        }

        public void ChangeInvestLevel()
        {
            investLevel++;
            // Wraps past the last cost, so with three entries level 2 advances to 0.
            if (investLevel >= investCosts.Length)
                investLevel = 0;
        }

        public void GenerateClients()
        {
            // The previous batch's GameObjects are destroyed before the list is emptied, so no
            // spawned client is left without a record.
            foreach (Client client in curClients)
            {
                Destroy(client.clientGO);
            }
            curClients.Clear();

            // Integer Random.Range excludes its maximum, so an entry of (2, 5) yields 2 to 4
            // clients.
            int amount = Random.Range(clientAmounts[investLevel].x, clientAmounts[investLevel].y);

            // This is a working copy of positions. Each pick is removed from it, so no two clients
            // in one batch share a spot.
            List<Transform> posibPositions = new List<Transform>();
            posibPositions.AddRange(positions);

            for (int i = 0; i < amount; i++)
            {
                Client client = GenerateNewClient();

                int ok = Random.Range(0, posibPositions.Count);
                Vector3 position = posibPositions[ok].localPosition;
                posibPositions.RemoveAt(ok);

                // Spawned as a child of this object and placed at the chosen position transform's
                // localPosition.
                GameObject clientGO = Instantiate(clientPrefab, transform);
                clientGO.transform.localPosition = position;

                client.clientGO = clientGO;

                clientGO.transform.GetChild(0).GetComponent<TMP_Text>().text = client.name;

                // Child 1 is aimed at mainObject, and its z scale is set to the world distance
                // between the two.
                clientGO.transform.GetChild(1).LookAt(mainObject.position, -Camera.main.transform.forward);
                clientGO.transform.GetChild(1).localScale = new Vector3(1, 1, Vector3.Distance(mainObject.position + new Vector3(0, 0, 0), clientGO.transform.GetChild(1).position));


                curClients.Add(client);
            }
        }

        public Client GenerateNewClient()
        {
            // Float Random.Range includes both ends. dataAmount falls between 1 and the smaller of
            // held data and the level cap. Price rises by up to 10% per level: dataPrice 10 at
            // level 2 gives 10 to 12, and level 0 gives exactly dataPrice.
            Client client = new Client()
            {
                name = clientNames[Random.Range(0, clientNames.Count)],
                dataAmount = Random.Range(1, Mathf.Min(data, maxDataPurchasedPerClient[investLevel])),
                dataPrice = Random.Range(dataPrice, dataPrice + dataPrice * 0.1f * investLevel),

            };

            return client;
        }

        public void CloseButton()
        {
        }
    }

    /// <summary>
    /// Holds one buyer's name, amount and unit price, and clientGO links the record to its spawned
    /// object.
    /// </summary>
    [System.Serializable]
    public class Client
    {
        public string name;
        public float dataAmount;
        public float dataPrice;
        public GameObject clientGO;

        public Client()
        {

        }

        public Client(string _name, float _dataAmount, float _dataPrice)
        {
            name = _name;
            dataAmount = _dataAmount;
            dataPrice = _dataPrice;
        }
    }
}
