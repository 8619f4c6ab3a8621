/// <summary>
/// One quiz question with its right answer and its score, energy and gold rewards.
/// </summary>
public class QuizConfigData
{
	public int quizID;
	public string quizText;
	public int rightAnswer;
	public int scoreReward;
	public int energeReward;
	public int goldReward;
	public int AnswerObjectType;
}
