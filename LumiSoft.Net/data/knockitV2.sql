-- The tables of knockitV2, the mail filter's database under its data path.
-- Each sender's address, what is known of it, and its status: 100 accept, 200 deny, 300 pending,
-- 400 delete, 600 accept once.
CREATE TABLE addressStatus (
    emailAddress VARCHAR(150) NOT NULL PRIMARY KEY,
    emailName VARCHAR(64),
    name VARCHAR(50),
    server VARCHAR(64),
    status INT,
    subject VARCHAR(250),
    lastServer VARCHAR(64),
    returnPath VARCHAR(100),
    ipAddresses VARCHAR(100),
    firstReceivedDate DATETIME,
    lastReceivedDate DATETIME,
    knockDelete VARCHAR(50),
    numMessagesReceived INT
);

-- Secrets: a new sender whose subject holds one is accepted.
CREATE TABLE secretTable (
    [count] INT,
    Id INT NOT NULL PRIMARY KEY,
    created DATETIME,
    secret VARCHAR(50) NOT NULL,
    days INT
);

-- Mail servers and list servers (ListServ set) with their status: "accept" accepts their mail,
-- any other status denies it.
CREATE TABLE ServersTable (
    Server VARCHAR(64) NOT NULL PRIMARY KEY,
    Status VARCHAR(10) NOT NULL,
    ListServ BIT NOT NULL
);
