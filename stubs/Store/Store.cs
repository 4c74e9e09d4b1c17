// Stand-in for the app store's billing (the in-app purchase of gold packs): nothing is bought and nothing is charged.
// A purchase is answered half a second later, always "not paid", unless a test's own call (AnswerForTest) says
// otherwise. Each product asked for is recorded in Requests.
using System.Collections.Generic;

public static class Store
{
	public delegate void PurchaseDone(bool paid);

	static bool paid;
	public static readonly List<string> Requests = new List<string>();

	public static void Purchase(string productId, PurchaseDone done)
	{
		Requests.Add(productId);
		bool answer = paid;
		StandIn.Engine.After(0.5f, () => done(answer));
	}

	/// <summary>For tests only: what the store answers from now on.</summary>
	public static void AnswerForTest(bool paidAnswer)
	{
		paid = paidAnswer;
	}
}
