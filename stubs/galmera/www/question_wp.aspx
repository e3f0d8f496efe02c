<html>
<body>
<h1>Question</h1>
<p>Which is the largest planet?</p>
<a href="?answer=jupiter">Jupiter</a> <a href="?answer=saturn">Saturn</a>
</body>
</html>
